/*
 * ScriptableObject asset that stores a user string, a package list and an integer index.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoodooStoreData : ScriptableObject
{
    public string user;
    public List<Package> packages;

    public int voodooStoreIndex;
}
