/*
 * A contract exposing Save and Load, each given a SaveData instance.
 */
using UnityEngine;

public interface ISaveable
{
    void Save(SaveData sd);
    void Load(SaveData sd);
}
