/// <summary>The program's own string hiding. The stored texts are handed back as they stand: nothing is decoded.</summary>
public static class Module1
{
    public static string SERT(string text, int key) => text;
}
