using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyNamespace
{
  public class RunTests : IDisposable
  {
    RunForm run;

    public RunTests()
    {
      new Global();
      StartupForm startup = new StartupForm();
      startup.Show();
      ((Button)startup.Controls["buttonRun"]).PerformClick();
      run = Global.objRunForm;
    }

    public void Dispose()
    {
      if (!run.IsDisposed) run.Close();
    }

    static void Press(Control c, Keys k)
    {
      typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(c, new object[] { new KeyEventArgs(k) });
    }

    static void Type(string st)
    {
      Common.inS.Text = st;
      Press(Common.inS, Keys.Return);
    }

    [Fact]
    public void TypedCommandEchoesAndRuns()
    {
      Type("WRITELN(\"hello\")");
      Assert.Contains("Command: WRITELN(\"hello\")", Global.runTextOut.Text);
      Assert.Contains("\nhello\n", Global.runTextOut.Text);
      Assert.Equal("", Common.inS.Text);
    }
  }
}
