/*
 * Tests the Interop library. It covers XML and binary file round trips, false or null results on
 * failure, a SimpleDynamicClass table kept in XML, and a named-pipe exchange. In that exchange,
 * PipeConnector.SendAndReceive talks to a server run on a background task. xUnit makes a new
 * instance for each test, so each test gets its own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Interop;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Public fields and a default constructor let XmlSerializer write the class.
    /// </summary>
    public class Pump
    {
        public string Name;
        public double Power;
    }

    public class Holder
    {
        /// <summary>
        /// Typed as object, so XmlSerializer must be told which concrete types can appear here.
        /// </summary>
        public object Item;
    }

    public class InteropTests
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void XmlFileAndStringRoundTrip()
        {
            string file = Path.Combine(_dir, "pump.xml");
            Pump pump = new Pump { Name = "P-101", Power = 2.5 };

            Assert.True(Serialize.ToXMLfile(pump, file));
            Pump fromFile = (Pump)Deserialize.FromXMLfile(typeof(Pump), file);
            Pump fromString = (Pump)Deserialize.FromXMLstring(typeof(Pump), Serialize.ToXMLstring(pump));

            Assert.Equal("P-101", fromFile.Name);
            Assert.Equal(2.5, fromString.Power);
        }

        [Fact]
        public void XmlFileWithExtraTypes()
        {
            Holder holder = new Holder { Item = new Pump { Name = "P-1" } };

            // Without Pump listed as an extra type, the write is expected to fail with false.
            Assert.False(Serialize.ToXMLfile(holder, Path.Combine(_dir, "without.xml")));
            Assert.True(Serialize.ToXMLfile(holder, Path.Combine(_dir, "with.xml"), new[] { typeof(Pump) }));
            Assert.Contains("P-1", File.ReadAllText(Path.Combine(_dir, "with.xml")));
        }

        [Fact]
        public void BinaryFileRoundTrip()
        {
            string file = Path.Combine(_dir, "list.bin");

            Assert.True(Serialize.ToBinaryFile(new List<string> { "a", "b" }, file));

            Assert.Equal(new[] { "a", "b" }, (List<string>)Deserialize.FromBinaryFile(file));

            // Writing a FileInfo is expected to succeed, but reading it back is expected to give
            // null.
            Assert.True(Serialize.ToBinaryFile(new FileInfo(file), file));
            Assert.Null(Deserialize.FromBinaryFile(file));
        }

        [Fact]
        public void FailedWritesGiveFalseAndUnreadableFilesNull()
        {
            // Both the folder and the file are absent.
            string missing = Path.Combine(_dir, "missing", "x");

            Assert.False(Serialize.ToXMLfile(new Pump(), missing));
            // Pump has no [Serializable] attribute, and the binary write is expected to give
            // false.
            Assert.False(Serialize.ToBinaryFile(new Pump(), Path.Combine(_dir, "pump.bin")));
            Assert.Null(Deserialize.FromXMLfile(typeof(Pump), missing));
            // The XML is cut off, so parsing fails.
            Assert.Null(Deserialize.FromXMLstring(typeof(Pump), "<Pump"));
            Assert.Null(Deserialize.FromBinaryFile(missing));
        }

        [Fact]
        public void DynamicTableAddsRowsAndKeepsThemInXml()
        {
            Dictionary<string, Type> columns = new Dictionary<string, Type> { { "Name", typeof(string) }, { "Nummer", typeof(int) } };
            SimpleDynamicClass table = new SimpleDynamicClass(columns);
            string file = Path.Combine(_dir, "table.xml");

            Assert.True(table.Add(new Dictionary<string, object> { { "Name", "P-1" }, { "Nummer", 1 } }));
            Assert.True(table.Add(new Dictionary<string, object> { { "Name", "P-2" }, { "Nummer", "zwei" } }));
            Assert.True(table.ToXml(file));
            SimpleDynamicClass read = new SimpleDynamicClass(columns);
            Assert.True(read.FromXml(file));

            // Rows are keyed by position from 0.
            Dictionary<int, Dictionary<string, object>> rows = read.ToDictionary();
            Assert.Equal(2, rows.Count);
            Assert.Equal("P-1", rows[0]["Name"]);
            Assert.Equal(1, rows[0]["Nummer"]);
            Assert.Equal("P-2", rows[1]["Name"]);
            Assert.Equal(0, rows[1]["Nummer"]);
        }

        /// <summary>plays the other program's end of the pipe: sends its identifier and answers the command in capitals, in two chunks</summary>
        private static string Exchange(string _identifier, string _expected)
        {
            // A unique pipe name keeps repeated runs apart.
            string pipe = Guid.NewGuid().ToString("N");
            using (NamedPipeServerStream server = new NamedPipeServerStream(pipe, PipeDirection.InOut))
            {
                Task other = Task.Run(() =>
                {
                    // Blocks until SendAndReceive connects as the client.
                    server.WaitForConnection();
                    PipeCommandString commands = new PipeCommandString(server);
                    // The identifier goes first. If it is not the expected one, the server sends
                    // nothing more, and the test expects "".
                    commands.WriteString(_identifier);
                    if (_identifier == _expected)
                    {
                        // The reply is framed in memory, then sent as 10 bytes, a pause and the
                        // rest, so the reader must put a message together from pieces.
                        MemoryStream frame = new MemoryStream();
                        new PipeCommandString(frame).WriteString(commands.ReadString().ToUpperInvariant());
                        server.Write(frame.ToArray(), 0, 10);
                        Thread.Sleep(200);
                        server.Write(frame.ToArray(), 10, (int)frame.Length - 10);
                    }
                });
                // ToUpperInvariant on the server turns "Zeichnung öffnen" into "ZEICHNUNG ÖFFNEN",
                // including the ö.
                string answer = PipeConnector.SendAndReceive(pipe, "Zeichnung öffnen", _expected);
                // The server task gets at most 10 seconds, so a stuck exchange fails instead of
                // blocking.
                Assert.True(other.Wait(10000));
                return answer;
            }
        }

        [Fact]
        public void PipeExchange()
        {
            Assert.Equal("ZEICHNUNG ÖFFNEN", Exchange("PID", "PID"));
            Assert.Equal("", Exchange("anderes", "PID"));
        }
    }
}
