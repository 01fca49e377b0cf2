/*
 * Moves objects between memory, files and a named pipe. Serialize writes objects as XML to a file
 * or string, or in binary form to a file, and Deserialize reads them back. The binary read accepts
 * only the types PlainTypesBinder allows. File methods report failure as false or null instead of
 * throwing. PipeCommandString frames each string as a two-byte byte count followed by UTF-16
 * bytes, and PipeConnector uses that framing for one greeting, request and reply exchange with a
 * local pipe server.
 */
using System;

namespace Interop
{
  using System.Text;
  using System.Xml.Serialization;
  using System.IO;
  using System.IO.Pipes;
  using System.Security.Principal;
  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters;
  using System.Runtime.Serialization.Formatters.Binary;


  /// <summary>
  /// class with static methods to serialize an object.
  /// </summary>
  public static class Serialize
  {
    /// <summary>
    /// Creates or overwrites the file and uses a serializer built for the object's runtime type.
    /// Any exception, including a null object or a type XmlSerializer can't handle, gives false.
    /// </summary>
    public static bool ToXMLfile(object _object, string _filename)
    {
      bool toReturn = true;
      try
      {
        XmlSerializer _serializer = new XmlSerializer(_object.GetType());
        using (FileStream fs = new FileStream(_filename, FileMode.Create))
        {
          _serializer.Serialize(fs, _object);
        }
      }
      catch
      {
        toReturn = false;
      }
      return toReturn;
    }

    public static bool ToXMLfile(object _object, string _filename, Type[] _AddTypes)
    {
      bool toReturn = true;
      try
      {
        XmlSerializer _serializer = new XmlSerializer(_object.GetType(), _AddTypes);
        using (FileStream fs = new FileStream(_filename, FileMode.Create))
        {
          _serializer.Serialize(fs, _object);
        }
      }
      catch
      {
        toReturn = false;
      }
      return toReturn;
    }

    /// <summary>
    /// Serializes into memory, rewinds to the start and reads the bytes back as text. Unlike the
    /// file methods, this one lets exceptions reach the caller.
    /// </summary>
    public static string ToXMLstring(object _object)
    {
      string toReturn = "";

      XmlSerializer _serializer = new XmlSerializer(_object.GetType());
      MemoryStream ms = new MemoryStream();
      StreamReader sr = new StreamReader(ms);
      _serializer.Serialize(ms, _object);
      ms.Position = 0;
      toReturn = sr.ReadToEnd();
      return toReturn;
    }

    public static bool ToBinaryFile(object _object, string _filename)
    {
      bool toReturn = true;
      try
      {
        using (FileStream fs = new FileStream(_filename, FileMode.Create))
        {
          BinaryFormatter bf = new BinaryFormatter();
          bf.Serialize(fs, _object);
        }
      }
      catch
      {
        toReturn = false;
      }
      return toReturn;
    }


  }


  /// <summary>
  /// Class with static methods to Deserialize and Instatiate an object.
  /// </summary>
  internal static class Deserialize
  {

    /// <summary>
    /// The serializer is built outside the try, so an unsupported type throws to the caller. A
    /// missing or malformed file returns null instead.
    /// </summary>
    public static object FromXMLfile(Type _objecttype, string _filename)
    {
      object toReturn = new object();

      
      XmlSerializer _serializer = new XmlSerializer(_objecttype);
      try
      {
        using (StreamReader _srr = new StreamReader(_filename))
        {
          toReturn = _serializer.Deserialize(_srr);
        }
      }
      catch
      {
        toReturn = null;
      }
      return toReturn;
    }

    /// <summary>
    /// Writes the string into a memory stream and rewinds it so the reader starts at position 0. A
    /// parse error returns null.
    /// </summary>
    public static object FromXMLstring(Type _objecttype, string _xmlstring)
    {
      object toReturn = new object();

      XmlSerializer _serializer = new XmlSerializer(_objecttype);
      try
      {
        MemoryStream ms = new MemoryStream();
        StreamWriter sw = new StreamWriter(ms);
        sw.Write(_xmlstring);
        sw.Flush();
        ms.Position = 0;
        StreamReader sr = new StreamReader(ms);
        toReturn = _serializer.Deserialize(sr);
        sr.Close();
      }
      catch
      {
        toReturn = null;
      }
      return toReturn;
    }

    public static object FromBinaryFile(string _binaryfile)
    {
      object toReturn = new object();


      try
      {
        using (FileStream fs = new FileStream(_binaryfile,FileMode.Open))
        {
          BinaryFormatter bf = new BinaryFormatter();
          // Every type named in the stream passes through the binder before it is created, so a
          // disallowed type ends the read with null.
          bf.Binder = new PlainTypesBinder();
          toReturn = bf.Deserialize(fs);
        }
      }
      catch
      {
        toReturn = null;
      }
      return toReturn;
    }

    /// <summary>
    /// lets the binary file make only plain values, arrays and lists of them, and the types of this assembly
    /// </summary>
    private class PlainTypesBinder : SerializationBinder
    {
      /// <summary>
      /// Resolves the name with throwOnError set, so an unknown type throws and FromBinaryFile
      /// returns null. A known type that IsPlain rejects throws as well.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName)
      {
        Type type = Type.GetType(typeName + ", " + assemblyName, true);
        if (!IsPlain(type))
        {
          throw new SerializationException("Typ nicht erlaubt: " + type.FullName);
        }
        return type;
      }

      /// <summary>
      /// Arrays and List&lt;T&gt; are judged by their element type, so int[] and List&lt;string&gt;
      /// pass. Any other type passes if its type code isn't Object (primitives, string, decimal,
      /// DateTime, enums) or if it comes from this assembly.
      /// </summary>
      private static bool IsPlain(Type type)
      {
        if (type.IsArray)
        {
          return IsPlain(type.GetElementType());
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
        {
          return IsPlain(type.GetGenericArguments()[0]);
        }
        return Type.GetTypeCode(type) != TypeCode.Object || type.Assembly == typeof(Deserialize).Assembly;
      }
    }
  }

  /// <summary>
  /// class for communicating with pipe
  /// </summary>
  internal class PipeCommandString
  {
    private Stream ioStream;
    private UnicodeEncoding streamEncoding;

    /// <summary>
    ///  constructor
    /// </summary>
    /// <param name="ioStream"></param>
    public PipeCommandString(Stream ioStream)
    {
      this.ioStream = ioStream;
      streamEncoding = new UnicodeEncoding();
    }

    /// <summary>
    /// read string from stream
    /// </summary>
    /// <returns></returns>
    public string ReadString()
    {
      // The first two bytes give the payload length, high byte first. For example, bytes 1 and 4
      // give 1 * 256 + 4 = 260 bytes, which decode to 130 UTF-16 characters.
      int len = this.ioStream.ReadByte() * 256;
      len += this.ioStream.ReadByte();
      byte[] inBuffer = new byte[len];
      // Read may return fewer bytes than requested, so the loop continues until len bytes have
      // arrived or Read returns 0 at the end of the stream.
      for (int read = 0, count = 1; read < len && count > 0; read += count)
      {
        count = this.ioStream.Read(inBuffer, read, len - read);
      }

      return streamEncoding.GetString(inBuffer);
    }

    /// <summary>
    /// write string to stream
    /// </summary>
    /// <param name="outString"></param>
    /// <returns></returns>
    public int WriteString(string outString)
    {
      // GetBytes adds no byte order mark, so "Hi" becomes 4 bytes and the method returns 4 + 2 = 6
      // once the prefix is counted.
      byte[] outBuffer = this.streamEncoding.GetBytes(outString);
      int len = outBuffer.Length;
      // The two-byte prefix can hold at most 65535. Longer payloads are cut to 65534 bytes, and
      // only that many are written.
      if (len > UInt16.MaxValue)
      {
        len = UInt16.MaxValue - 1;
      }

      this.ioStream.WriteByte((byte)(len / 256));
      this.ioStream.WriteByte((byte)(len & 255));
      this.ioStream.Write(outBuffer, 0, len);
      this.ioStream.Flush();

      return len + 2;
    }
  }

  /// <summary>
  /// class for connecting to pipe
  /// </summary>
  internal static class PipeConnector
  {
    private const int TIMEOUT = 10000; //10.000ms = 10s

    /// <summary>
    /// Connects to a pipe on the local machine and waits up to TIMEOUT ms. The server must speak
    /// first: the request is sent and the reply read only if its greeting equals _identifier,
    /// otherwise an empty string is returned. The Impersonation level lets the server act under the
    /// caller's identity.
    /// </summary>
    public static string SendAndReceive(string _pipe, string _sendstring, string _identifier)
    {
      string Read = "";

      using (NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", _pipe, PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation))
      {
        pipeStream.Connect(PipeConnector.TIMEOUT);
        PipeCommandString PipeCommStr = new PipeCommandString(pipeStream);
        if (PipeCommStr.ReadString() == _identifier)
        {
          PipeCommStr.WriteString(_sendstring);

          Read = PipeCommStr.ReadString();
        }
      }
      return Read;
    }
  }
}
