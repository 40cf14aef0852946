using System;

/// <summary>
/// The start: builds the showroom, prints its state, then runs one typed command a line until the
/// input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Showroom showroom = new Showroom();
        Console.Write(showroom.Run("show"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(showroom.Run(line));
        }
    }
}
