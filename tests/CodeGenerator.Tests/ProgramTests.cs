using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CodeGenerator.Tests
{
  // Each test runs the built program in a detached tmux session, which answers the program's
  // terminal questions (ReadKey, cursor position), and reads the session's screen.
  public class ProgramTests
  {
    [Fact]
    public void KeyOneShowsOneOfTheCodesInAColourThatEndsWithIt()
    {
      using (var terminal = new Terminal())
      {
        terminal.WaitFor(ShowsMenu);
        terminal.Send("1");
        var codeLine = new Regex("Ваш код: (\\S{19})");
        string screen = terminal.WaitFor(codeLine.IsMatch);
        Assert.Contains("Генератор ключа v1.1", screen);
        Assert.Contains(codeLine.Match(screen).Groups[1].Value, Program._codes);
        // The code's colour must not outlive the program: the shell's next line is in the default one.
        terminal.Send("2");
        terminal.WaitFor(s => s.Contains("exit status"));
        Assert.Matches("\u001b\\[(0|39)?m[^\u001b]*exit status", terminal.Capture(true));
      }
    }

    [Fact]
    public void OtherKeysAreIgnoredAndKeyTwoExits()
    {
      using (var terminal = new Terminal())
      {
        terminal.WaitFor(ShowsMenu);
        terminal.Send("x");
        Thread.Sleep(500);
        string screen = terminal.Capture();
        Assert.True(ShowsMenu(screen));
        Assert.DoesNotContain("exit status", screen);
        terminal.Send("2");
        Assert.Contains("exit status 0", terminal.WaitFor(s => s.Contains("exit status")));
      }
    }

    private static bool ShowsMenu(string screen)
    {
      return screen.Contains("1.Сгенерировать код") && screen.Contains("2.Выход");
    }

    private sealed class Terminal : IDisposable
    {
      private readonly string _session = "codegenerator-" + Guid.NewGuid().ToString("N");

      public Terminal()
      {
        string program = Path.Combine(AppContext.BaseDirectory, "CodeGenerator.dll");
        // The shell prints the program's exit status when it ends; remain-on-exit keeps the screen.
        Tmux("-u", "new-session", "-d", "-s", _session, "-x", "80", "-y", "24",
          "dotnet '" + program + "'; echo \"exit status $?\"", ";", "set-option", "-t", _session, "remain-on-exit", "on");
      }

      public void Send(string key)
      {
        Tmux("send-keys", "-t", _session, key);
      }

      // With colours, the screen keeps the escape codes that set each character's colour.
      public string Capture(bool colours = false)
      {
        return colours ? Tmux("capture-pane", "-p", "-e", "-t", _session) : Tmux("capture-pane", "-p", "-t", _session);
      }

      // Polls the screen until the condition holds, for at most 30 seconds.
      public string WaitFor(Func<string, bool> condition)
      {
        var clock = Stopwatch.StartNew();
        string screen = Capture();
        while (!condition(screen))
        {
          Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "Timed out; the screen was:\n" + screen);
          Thread.Sleep(200);
          screen = Capture();
        }
        return screen;
      }

      public void Dispose()
      {
        Tmux("kill-session", "-t", _session);
      }

      private static string Tmux(params string[] args)
      {
        var start = new ProcessStartInfo("tmux") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in args)
        {
          start.ArgumentList.Add(arg);
        }
        using (Process tmux = Process.Start(start))
        {
          string output = tmux.StandardOutput.ReadToEnd();
          tmux.WaitForExit();
          return output;
        }
      }
    }
  }
}
