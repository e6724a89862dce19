/*
 * Calls Form1's private static methods by reflection to check that Main shows two windows
 * captioned Demo and writes the GetHWID value to hwid.txt beside the app, and that GetSavedHWID
 * gives null once that file is deleted.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Demo.Tests
{
    public class Form1Tests
    {
        private static readonly string HwidFile = Path.Combine(Application.StartupPath, "hwid.txt");

        private static object Call(string name, params object[] args)
        {
            return typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void MainSavesTheHwidAndConfirmsIt()
        {
            string captions = "";
            using (var timer = new Timer { Interval = 200 })
            {
                // Every 200 ms this closes whichever form is open and records its caption, so the
                // windows Main opens get dismissed and the call can return.
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms[0];
                    captions += box.Text + ";";
                    box.Close();
                };
                timer.Start();
                Call("Main", new object[] { null });
            }
            Assert.Equal("Demo;Demo;", captions);
            Assert.Equal(Call("GetHWID"), File.ReadAllText(HwidFile));
        }

        [Fact]
        public void GetSavedHWIDIsNullWithoutTheFile()
        {
            File.Delete(HwidFile);
            Assert.Null(Call("GetSavedHWID"));
        }
    }
}
