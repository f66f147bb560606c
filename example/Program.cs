using System;

namespace Example
{
    /// <summary>Starts the game on its home page and reads typed commands, one a line, until quit.</summary>
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            Console.WriteLine(Host.Usage);
            string line;
            while ((line = Console.ReadLine()) != null && Host.Execute(line))
            {
            }
        }
    }
}
