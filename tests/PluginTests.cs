/*
 * Tests the PIDDWGPROPERTIES command and ConfigTemplate. RunCommand feeds the console editor
 * scripted answers and captures what it writes, and the stored LastConfigFile picks the case. The
 * assembly attribute turns off parallel runs for every test class, since the tests share Console,
 * the settings and static AutoCAD objects.
 */
using System;
using System.IO;
using PIDDwgProperties;
using PIDDwgProperties.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PluginTests
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>runs the command as AutoCAD does, with the console's input, and returns what it wrote</summary>
        private static string RunCommand(TextReader _input)
        {
            // Console.In and Console.Out are swapped, then restored in finally even when the
            // command throws.
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(_input);
            Console.SetOut(output);
            try
            {
                new Commands().PIDDwgPropertiesCommand();
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>
        /// Writes the content to Anlage.xml and makes that file the last one chosen.
        /// </summary>
        private void LastConfig(string _content)
        {
            string file = Path.Combine(_dir, "Anlage.xml");
            File.WriteAllText(file, _content);
            Settings.Default.LastConfigFile = file;
        }

        [Fact]
        public void FirstRunWritesStandardConfigAndAlerts()
        {
            // An empty setting and no standard file force the first-run path. File.Delete does not
            // throw when the file is missing.
            Settings.Default.LastConfigFile = "";
            File.Delete(ConfigTemplate.StandardConfigFullName);

            // An empty reader returns null at once, which the editor treats as cancel.
            string output = RunCommand(new StringReader(""));

            Assert.True(File.Exists(ConfigTemplate.StandardConfigFullName));
            Assert.Contains("Die Konfiguration wurde nicht gefunden!", output);
            Assert.DoesNotContain("Konfiguration: ", output);
            Assert.Equal(ConfigTemplate.StandardConfigFullName, Settings.Default.LastConfigFile);
        }

        [Fact]
        public void LaterRunReusesLastConfigOnEnterAndStopsOnCancel()
        {
            string file = Path.Combine(_dir, "Anlage.xml");
            // Creates the configuration file that the reuse case needs.
            new ConfigTemplate(true, file);
            Settings.Default.LastConfigFile = file;

            Assert.DoesNotContain("Konfiguration: ", RunCommand(new StringReader("")));
            // An empty line takes the default keyword, so the last configuration is reused.
            string output = RunCommand(new StringReader("\n"));

            Assert.Contains("zuletzt gewählte Konfiguration", output);
            Assert.EndsWith("\nKonfiguration: " + file, output);
        }

        [Fact]
        public void BrokenConfigAlertsLoadError()
        {
            LastConfig("<ConfigTemplate");

            // "Ja" asks to load the broken file.
            string output = RunCommand(new StringReader("Ja\n"));

            Assert.Matches(@"Fehler \(.+\) beim Laden der Konfiguration!", output);
            Assert.DoesNotContain("Konfiguration: ", output);
        }

        [Fact]
        public void FailingCommandWritesAbbruch()
        {
            LastConfig("<ConfigTemplate />");
            StringReader closed = new StringReader("");
            // ReadLine on the disposed reader throws ObjectDisposedException. Its message is
            // captured to match what the command prints through the error handler.
            closed.Dispose();
            string message = Record.Exception(() => closed.ReadLine()).Message;

            Assert.EndsWith("\nABBRUCH: " + message, RunCommand(closed));
        }

        [Fact]
        public void SaveSaveAsAndLoadKeepTheFile()
        {
            string file = Path.Combine(_dir, "a.xml"), copy = Path.Combine(_dir, "b.xml"), missing = Path.Combine(_dir, "c.xml");
            ConfigTemplate config = new ConfigTemplate(true, file);
            // The file is removed so the test can check that Save writes it again.
            File.Delete(file);

            config.Save();
            config.SaveAs(copy);

            Assert.True(File.Exists(file));
            Assert.Equal(copy, ConfigTemplate.Load(copy).CurrentFileName);
            // A missing file is expected to give null and yet leave a file behind.
            Assert.Null(ConfigTemplate.Load(missing));
            Assert.True(File.Exists(missing));
        }
    }
}
