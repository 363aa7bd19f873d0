// Stands in for the store SDK's Package type, listed by VoodooStoreData (no members are used).
[System.Serializable]
public class Package
{
}
