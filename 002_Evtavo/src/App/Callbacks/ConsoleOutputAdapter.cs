/*
 * Echoes each reported log string to standard output as one line.
 */
namespace App.Callbacks;

internal class ConsoleOutputAdapter : clr.wrapper.IGlobalAdapter
{
    public override void OnConsoleOutput(string log)
    {
        Console.WriteLine(log);
    }
}
