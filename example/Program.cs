using System;

// The host: builds and starts the game scene, then turns each line typed into the call that the scene's button makes.
public static class Program
{
    public static void Main()
    {
        GameScene scene = new GameScene();
        Console.WriteLine(scene.Screen());
        string line;
        // Stops at end of input. The quit command ends the process before that.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Command(line));
        }
    }
}
