/// <summary>
/// Does Unity's and the platform client's part: builds scenes, runs the lifecycle, opens the inspectors
/// and the item window against the server stand-in, and prints what happens.
/// </summary>
public static class Program
{
    public static void Main()
    {
        RuntimeDemo.Run();
        EditorDemo.Run();
        WindowDemo.Run();
        ServerDemo.Run();
    }
}
