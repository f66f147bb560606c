/*
 * Keeps one static list of field records shared by all users of the class and returns one picked
 * at random, or null when the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldModel {
    public string id {get; set;}

    public string name {get; set;}

    public string icon {get; set;}

    public string icon2 {get; set;}

    public string description {get; set;}

    public string type {get; set;}

    public string url {get; set;}
}

public class RecommandModel:MonoBehaviour {
    public static List<FieldModel> fieldList = new List<FieldModel>();

    public static FieldModel GetField()
    {
        if (fieldList.Count > 0) {
            // The integer overload of Random.Range excludes its upper bound, so idx runs from 0 to
            // Count - 1.
            int idx = UnityEngine.Random.Range(0, fieldList.Count);
            return fieldList[idx];
        }
        return null;
    } 
}
