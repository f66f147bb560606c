// Stand-in for Unity's Animator (UnityEngine): no animator controller exists here, so the current
// state of a layer is the empty state (no name, normalized time 0).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }

        // The empty state has no name.
        public bool IsName(string name) => false;
    }
}
