using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the one player record every screen shares, and the bike and street tables read from
/// Resources/Attributes. Attribute ids start at 1.
/// </summary>
public class DataManger
{
    private static DataManger instance;
    private PlayerModel player;
    private Attributes attributes;

    private class Attributes
    {
        public List<MotoModel> motos;
        public List<SceneModel> scenes;
    }

    private DataManger()
    {
        attributes = JsonConvert.DeserializeObject<Attributes>(Resources.Load<TextAsset>("Attributes").text);
    }

    public static DataManger GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManger();
        }
        return instance;
    }

    /// <summary>The saved player, loaded once; a new player on the first start.</summary>
    public PlayerModel GetPlayerInfo()
    {
        if (player == null)
        {
            player = GameData.Load<PlayerModel>("Player") ?? new PlayerModel();
        }
        return player;
    }

    public MotoModel GetMotoAttribute(int id)
    {
        return attributes.motos[id - 1];
    }

    public SceneModel GetSceneAttribute(int id)
    {
        return attributes.scenes[id - 1];
    }
}
