/*
 * Talks to a CAD-side process over the local named pipe "ReadCad" in request-reply fashion. Start
 * connects. Each SendCommand writes one line and then starts a background task that reads one
 * reply line, splits it on '|' and raises OnReceived for every piece. A read or write IOException,
 * or a reply that fails the content check, closes the pipe, after which IsStart reports false.
 */
using Peldatro.Abstract;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Peldatro.Plugin.Graphics.Services
{
    public class PipeClient
    {
        private StreamWriter _sw;
        private StreamReader _sr;
        private NamedPipeClientStream _pipeClient;
        private readonly object _readLock = new object();

        public void Start()
        {
            try
            {
                PipeSecurity pipeSa = new PipeSecurity();
                pipeSa.AddAccessRule(new PipeAccessRule("Users", PipeAccessRights.ReadWrite | PipeAccessRights.CreateNewInstance, AccessControlType.Allow));
                pipeSa.AddAccessRule(new PipeAccessRule("CREATOR OWNER", PipeAccessRights.FullControl, AccessControlType.Allow));
                pipeSa.AddAccessRule(new PipeAccessRule("SYSTEM", PipeAccessRights.FullControl, AccessControlType.Allow));

                _pipeClient = new NamedPipeClientStream(
                    "localhost",
                    "ReadCad",
                    PipeDirection.InOut,
                    PipeOptions.None,
                    TokenImpersonationLevel.None,
                    HandleInheritability.None);                
                // Waits at most 3000 ms for the server; a timeout or any other failure lands in
                // the catch, which nulls the client so IsStart returns false.
                _pipeClient.Connect(3000);
                _sw = new StreamWriter(_pipeClient);
                _sr = new StreamReader(_pipeClient);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("未监测到云中楼阁CAD插件启动");
                Serilog.Log.Error("未监测到云中楼阁CAD插件启动");
                _pipeClient = null;
            }            
        }

        public void ReceiveMessage()
        {
            Task.Run(() =>
            {
                // The lock lets only one task read at a time, so replies to commands sent in quick
                // succession are each read as a whole line.
                lock (_readLock)
                try
                {
                    var command = _sr.ReadLine();
                    if (command.IsNotNullOrEmpty())
                    {
                        var commands = command.Split('|');
                        foreach (var cm in commands)                            
                            OnReceived?.Invoke(cm);                        
                    }
                    else
                    {
                        // A reply line that fails the check ends the session, the same as an
                        // IOException while reading.
                        Close();
                    }
                }
                catch (IOException)
                {
                    Close();
                }
            });
        }

        public void SendCommand(string command)
        {
            try
            {
                // Each command goes out as one line prefixed with "cm:"; the read for its reply is
                // started only after the flush succeeds.
                _sw.WriteLine("cm:" + command);
                _sw.Flush();
                ReceiveMessage();
            }
            catch (IOException)
            {
                Close();
            }            
        }

        public bool IsStart()
        {
            return _pipeClient != null && _pipeClient.IsConnected;
        }

        public void Close()
        {
            try
            {
                _sr?.Close();
                _pipeClient?.Close();
            }
            catch (IOException) { }
        }
        public event Action<string> OnReceived;
    }
}
