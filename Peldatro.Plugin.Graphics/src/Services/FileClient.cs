/*
 * Exchanges text with an external CAD-side process through two files in the PeldatroCloud folder
 * under local application data. It reads incoming text from the "rhino" file and writes commands
 * to the "cad" file. Start must run first: it opens both streams and launches a background loop
 * that decodes the read stream and raises OnReceived once per newline-terminated message.
 * SendCommand and Close then use the streams Start opened, and IsStart reports whether Start got
 * that far.
 */
using Peldatro.Abstract;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using static Peldatro.Plugin.Graphics.Services.PipeClient;

namespace Peldatro.Plugin.Graphics.Services
{
    public class FileClient
    {
        public event Action<string> OnReceived;
        FileStream _readStream;
        FileStream _writeStream;
        private string _readFile;
        /// <summary>
        /// Set true only after both streams are open and the reader loop has been launched; a
        /// failed Start leaves it false.
        /// </summary>
        private bool _isStart = false;

        public void Start()
        {
            try
            {
                var LocalAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var dir = Path.Combine(LocalAppDataDir, "PeldatroCloud");
                _readFile = Path.Combine(dir, "rhino");   
                // Empties the incoming file, creating it if absent, so text left from an earlier
                // session is not read again.
                File.WriteAllText(_readFile, "");
                var writeFile = Path.Combine(dir, "cad");
                if(!File.Exists(writeFile))
                {
                    // The outgoing file must already exist; its absence is reported through the
                    // same IOException handler as any other file error.
                    throw new IOException();
                }
                _readStream = new FileStream(_readFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                _writeStream = new FileStream(writeFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                Task.Run(async () =>
                {
                    var messages = "";
                    // This buffer is allocated once and reused on every pass of the loop.
                    var content = new byte[4096];
                    // A stateful decoder holds an incomplete UTF-8 byte sequence from the end of
                    // one read and completes it with the next, so a character split across
                    // 4096-byte chunks still decodes correctly.
                    var decoder = Encoding.UTF8.GetDecoder();
                    var chars = new char[Encoding.UTF8.GetMaxCharCount(content.Length)];
                    while (true)
                    {
                        var ccount = _readStream.Read(content, 0, content.Length);
                        messages += new string(chars, 0, decoder.GetChars(content, 0, ccount, chars, 0));
                        if(messages.Contains("\n"))
                        {
                            var parts = messages.Split(new[] { "\n" }, StringSplitOptions.None);
                            if(messages.EndsWith("\n"))
                            {
                                foreach(var item in parts)
                                    OnReceived?.Invoke(item);
                                messages = "";
                            }
                            else
                            {
                                for(int i = 0; i < parts.Length - 1; i++)
                                {
                                    OnReceived?.Invoke(parts[i]);
                                }
                                // The text after the last newline is an unfinished message and is
                                // kept for the next read; for example "a\nb" delivers "a" and
                                // keeps "b".
                                messages = parts[parts.Length - 1];
                            }
                        }
                    }
                });
                _isStart = true;
            }
            catch (IOException)
            {
                MessageBox.Show("未监测到云中楼阁CAD插件启动");
                Serilog.Log.Error("未监测到云中楼阁CAD插件启动");
            }
        }

        public void Close()
        {
            try
            {
                _readStream.Close();
                _writeStream.Close();
                File.Delete(_readFile);
                _isStart = false;
            }
            catch { }
        }
        public void SendCommand(string command)
        {
            var bs = Encoding.UTF8.GetBytes("cm:" + command);
            _writeStream.Write(bs, 0, bs.Length);
            _writeStream.Flush();
        }

        public bool IsStart()
        {
            return _isStart;
        }
    }
}
