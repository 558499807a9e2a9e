/*
 * Runs a console menu where key 1 plays a short animation of random codes typed out in place and
 * then prints one final code from the fixed list, and key 2 ends the program. Main sets Enabled
 * and reads keys without echo, passing each to HandleInput until that flag is cleared.
 * GetRandomCode and GetRandomConsoleColor share one Random instance, and each remembers its last
 * index so two picks in a row never repeat.
 */
using System;

namespace CodeGenerator
{
  public class Program
  {
    /// <summary>
    /// Index of the last color returned; -1 means none yet, so the first pick accepts any index.
    /// </summary>
    private static int _previousColor = -1;
    /// <summary>
    /// Index of the last code returned, with the same -1 start as the color index.
    /// </summary>
    private static int _previousCode = -1;

    private static ConsoleColor[] _colors = { ConsoleColor.White, ConsoleColor.Red, ConsoleColor.Yellow, ConsoleColor.Blue, ConsoleColor.Green, ConsoleColor.Magenta, ConsoleColor.DarkBlue, ConsoleColor.Cyan };
    public static string[] _codes = {
      "7B3C-4D9E-F2A8-1G5H", "K8L2-M3N4-P5Q6-R7S8", "9T1U-V2W3-X4Y5-Z6A7", "B8C9-D0E1-F2G3-H4I5", "J6K7-L8M9-N0O1-P2Q3",
      "R4S5-T6U7-V8W9-X0Y1", "Z2A3-B4C5-D6E7-F8G9", "H0I1-J2K3-L4M5-N6O7", "P8Q9-R0S1-T2U3-V4W5", "X6Y7-Z8A9-B0C1-D2E3",
      "F4G5-H6I7-J8K9-L0M1", "N2O3-P4Q5-R6S7-T8U9", "V0W1-X2Y3-Z4A5-B6C7", "D8E9-F0G1-H2I3-J4K5", "L6M7-N8O9-P0Q1-R2S3",
      "T4U5-V6W7-X8Y9-Z0A1", "B2C3-D4E5-F6G7-H8I9", "J0K1-L2M3-N4O5-P6Q7", "R8S9-T0U1-V2W3-X4Y5", "Z6A7-B8C9-D0E1-F2G3",
      "H4I5-J6K7-L8M9-N0O1", "P2Q3-R4S5-T6U7-V8W9", "X0Y1-Z2A3-B4C5-D6E7", "F8G9-H0I1-J2K3-L4M5", "N6O7-P8Q9-R0S1-T2U3",
      "V4W5-X6Y7-Z8A9-B0C1", "D2E3-F4G5-H6I7-J8K9", "L0M1-N2O3-P4Q5-R6S7", "T8U9-V0W1-X2Y3-Z4A5", "B6C7-D8E9-F0G1-H2I3",
      "J4K5-L6M7-N8O9-P0Q1", "R2S3-T4U5-V6W7-X8Y9", "Z0A1-B2C3-D4E5-F6G7", "H8I9-J0K1-L2M3-N4O5", "P6Q7-R8S9-T0U1-V2W3",
      "X4Y5-Z6A7-B8C9-D0E1", "F2G3-H4I5-J6K7-L8M9", "N0O1-P2Q3-R4S5-T6U7", "V8W9-X0Y1-Z2A3-B4C5", "D6E7-F8G9-H0I1-J2K3",
      "L4M5-N6O7-P8Q9-R0S1", "T2U3-V4W5-X6Y7-Z8A9", "B0C1-D2E3-F4G5-H6I7", "J8K9-L0M1-N2O3-P4Q5", "R6S7-T8U9-V0W1-X2Y3",
      "Z4A5-B6C7-D8E9-F0G1", "H2I3-J4K5-L6M7-N8O9", "P0Q1-R2S3-T4U5-V6W7", "X8Y9-Z0A1-B2C3-D4E5", "F6G7-H8I9-J0K1-L2M3",
      "N4O5-P6Q7-R8S9-T0U1"};

    /// <summary>
    /// Loop flag for Main; key D2 clears it and the loop ends after that key.
    /// </summary>
    public static bool Enabled = false;

    public static Random Random = new Random();

    public static void Main(string[] args)
    {
      Enabled = true;
      Console.CursorVisible = false;
      Console.Clear();
      DisplayTitle();
      DisplayMenu();

      while (Enabled)
      {
        // Passing true keeps the pressed key from being echoed onto the display.
        ConsoleKey pressedKey = Console.ReadKey(true).Key;
        HandleInput(pressedKey);
      }
    }

    private static void DisplayTitle()
    {
      Console.ForegroundColor = ConsoleColor.Green;
      Console.WriteLine("Code Generator v2.1\n");
      Console.ResetColor();
    }

    private static void ReDisplayCode()
    {
      string code = GetRandomCode();

      Console.ForegroundColor = GetRandomConsoleColor();

      // Each character goes to column i of the current row, so a new code overwrites the last one
      // in place; every listed code is 19 characters, so none leaves a tail, and at 100 ms per
      // character one code takes about 1.9 seconds.
      for (int i = 0; i < code.Length; i++)
      {
        Console.SetCursorPosition(i, Console.CursorTop);
        Console.Write(code[i]);
        System.Threading.Thread.Sleep(100);
      }

      Console.ResetColor();
    }

    private static void DisplayMenu()
    {
      Console.WriteLine("1.Сгенерировать код");
      Console.WriteLine("2.Выход");
    }

    private static void DisplayGenerateCodeMenu()
    {
      Console.Clear();

      DisplayGenerateCodeMenuTitle();

      // Five rounds of about 2 seconds each give roughly 10 seconds of animation before the
      // result.
      for (int i = 0; i < 5; i++)
      {
        DisplayGenerateCodeProcess();

        System.Threading.Thread.Sleep(100);
      }

      // Clearing removes the animation row so only the title and the final code remain.
      Console.Clear();

      DisplayGenerateCodeMenuTitle();

      Console.Write("Ваш код: ");
      Console.ForegroundColor = GetRandomConsoleColor();
      Console.WriteLine(GetRandomCode());
      Console.ResetColor();
    }

    private static void DisplayGenerateCodeProcess()
    {
      ReDisplayCode();
    }

    private static string GetRandomCode()
    {
      int i = 0;

      // Redraws until the index differs from the last one; this only ends if the array holds at
      // least two entries. Next excludes its upper bound, so the index stays in range.
      while (true)
      {
        i = Random.Next(0, _codes.Length);

        if (i != _previousCode)
        {
          break;
        }
      }

      _previousCode = i;

      return _codes[i];
    }

    private static void DisplayGenerateCodeMenuTitle()
    {
      Console.ForegroundColor = ConsoleColor.Green;
      Console.WriteLine("Генератор ключа v1.1\n");
      Console.ResetColor();
    }

    private static ConsoleColor GetRandomConsoleColor()
    {
      int i = 0;

      while (true)
      {
        i = Random.Next(0, _colors.Length);

        if (i == _previousColor)
        {
          continue;
        }

        break;
      }

      _previousColor = i;

      return _colors[i];
    }

    private static void HandleInput(ConsoleKey pressedKey)
    {
      // Keys other than D1 and D2 are ignored and the loop keeps waiting.
      switch (pressedKey)
      {
        case ConsoleKey.D1:
          DisplayGenerateCodeMenu();
          break;
        case ConsoleKey.D2:
          Enabled = false;
          break;
      }
    }
  }
}
