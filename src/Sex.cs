/// <summary>
/// Serializable two-value enum stored as 0 for Male and 1 for Female.
/// </summary>
[System.Serializable]
public enum Sex
{
    Male = 0,
    Female = 1,
}
