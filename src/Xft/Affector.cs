/*
 * Effect-node modifiers: each Affector holds one EffectNode and a type tag, and subclasses
 * override Update to change that node by deltaTime each step and Reset to restore their start
 * state. RotateAffector either sets the node's rotation angle from a curve over the node's elapsed
 * time or adds a constant rate. UVRotAffector scrolls the node's lower-left UV corner at fixed
 * speeds, after an optional one-time random shift.
 */
namespace Xft
{
    public class Affector
    {
        public Affector(EffectNode node, AFFECTORTYPE type)
        {
            Node = node;
            Type = type;
        }

        public EffectNode Node;

        public AFFECTORTYPE Type;

        public virtual void Update(float deltaTime)
        {
        }

        public virtual void Reset()
        {
        }
    }

    public class RotateAffector : Affector
    {
        public RotateAffector(UnityEngine.AnimationCurve curve, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
            RType = RSTYPE.CURVE;
            RotateCurve = curve;
        }

        public RotateAffector(float delta, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
            RType = RSTYPE.SIMPLE;
            Delta = delta;
        }

        protected UnityEngine.AnimationCurve RotateCurve;

        protected RSTYPE RType;

        /// <summary>
        /// 恒速旋转度数
        /// </summary>
        protected float Delta;

        public override void Update(float deltaTime)
        {
            float elapsedTime = Node.GetElapsedTime();
            if (RType == RSTYPE.CURVE)
            {
                // The int cast drops the fraction, so a curve value of 12.7 sets the angle to 12.
                Node.RotateAngle = (int) RotateCurve.Evaluate(elapsedTime);
            }
            else if (RType == RSTYPE.SIMPLE)
            {
                // Delta is a rate per unit of deltaTime. For example, Delta 90 with deltaTime 0.02
                // adds 1.8.
                float f = Node.RotateAngle + Delta*deltaTime;
                Node.RotateAngle = f;
            }
        }
    }

    public class UVRotAffector : Affector
    {
        public UVRotAffector(float rotXSpeed, float rotYSpeed, EffectNode node)
            : base(node, AFFECTORTYPE.UVRotAffector)
        {
            RotXSpeed = rotXSpeed;
            RotYSpeed = rotYSpeed;
        }

        protected float RotXSpeed;

        protected float RotYSpeed;

        /// <summary>
        /// Cleared after the first Update, so the random shift happens once per Reset.
        /// </summary>
        protected bool FirstUpdate = true;

        public override void Reset()
        {
            FirstUpdate = true;
        }

        public override void Update(float deltaTime)
        {
            if (FirstUpdate)
            {
                if (Node.Owner.RandomStartFrame)
                {
                    // Each axis moves by up to 1 in either direction, which gives each node its
                    // own starting offset.
                    Node.LowerLeftUV.x += UnityEngine.Random.Range(-1f, 1f);
                    Node.LowerLeftUV.y += UnityEngine.Random.Range(-1f, 1f);
                }
                FirstUpdate = false;
            }

            // Vector2 is a struct, so p is a copy, and writing it back to the node is what applies
            // the change.
            UnityEngine.Vector2 p = Node.LowerLeftUV;
            p.x += RotXSpeed*deltaTime;
            p.y += RotYSpeed*deltaTime;

            Node.LowerLeftUV = p;
        }
    }
}
