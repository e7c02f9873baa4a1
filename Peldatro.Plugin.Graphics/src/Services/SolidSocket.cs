/*
 * Keeps a SignalR client connection to the solid hub and exposes its pushed solid and shape
 * messages as .NET events. Connect replaces a connected HubConnection with a new one that uses
 * MessagePack serialization and automatic reconnect, registers the handlers through
 * ApplyConnectionHandlers, and starts it; no event is raised on success. The access token is
 * looked up once and cached. Hub calls go through the two InvokeCoreAsync overloads, which need
 * Connect to have run first.
 */
using Peldatro.Abstract;
using Peldatro.Common.MessagePacks;
using Peldatro.Plugin.Common;
using Peldatro.User.Application.Contracts.Dtos;
using MessagePack;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Serilog;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Peldatro.Plugin.Graphics.Services
{
    public class SolidSocket : ISolidSocket
    {
        /// <summary>
        /// Cached token. Null or empty means it has not been fetched yet.
        /// </summary>
        private string _AccessToken = null;
        public string AccessToken
        {
            get
            {
                // The user token info is read only while the cache is null or empty. After that,
                // the stored token is returned without another lookup.
                if (_AccessToken.IsNullOrEmpty())
                {
                    UserTokenInfoDto token = Cookies.GetUserTokenInfo();
                    _AccessToken = token.Token;
                }
                return _AccessToken;
            }
        }
        public HubConnection Connection { get; private set; }

        /// <summary>
        /// False before Connect, while reconnecting, and after Disconnect, because only the
        /// Connected state counts.
        /// </summary>
        public bool IsConnected => Connection?.State == HubConnectionState.Connected;
        public async Task<bool> Connect(string host)
        {
            try
            {
                // An existing connection is torn down only if it is in the Connected state. Errors
                // while stopping it are ignored so that the new connection is still built.
                if (Connection?.State == HubConnectionState.Connected)
                    try
                    {
                        await Connection.StopAsync();
                        await Connection.DisposeAsync();
                    }
                    catch { }
                var builder = new HubConnectionBuilder();
                builder.Services.AddScoped<ILoggerFactory, LoggerFactory>();
                builder.Services.AddScoped<IOptionsFactory<MessagePackSerializerOptions>, OptionsFactory<MessagePackSerializerOptions>>();
                this.Connection = builder
                    .WithUrl(host.Trim().TrimEnd('/') + $"/SolidHub?Bearer={AccessToken}", options =>
                    {
                        options.CloseTimeout = TimeSpan.FromMinutes(10);
                        // Reads the cached property each time a token is requested, matching the
                        // value in the query string.
                        options.AccessTokenProvider = () => Task.FromResult(AccessToken);
                        options.ApplicationMaxBufferSize = 999999999999;
                        options.TransportMaxBufferSize = 999999999999;
                        options.Headers.Add("ClientCode", "RHI");
                    })
                    .WithAutomaticReconnect(new SolidRetryPolicy())
                    .AddMessagePackProtocol(options =>
                    {
                        options.SerializerOptions = PeldatroMessagePackOptions.SerializerOptions;
                    })
                    .Build();
                // After 90 seconds with no message from the server, the client treats the
                // connection as lost and the retry policy takes over.
                this.Connection.ServerTimeout = TimeSpan.FromMinutes(1.5);
                // Registered before StartAsync so that early pushed messages already have
                // handlers.
                this.ApplyConnectionHandlers();
                await Connection.StartAsync();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                // The exception text overwrites a file on the desktop, and the caller only gets
                // false.
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "SolidSocketError.txt"), ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Unlike the connect teardown, failures here are logged, including the exception when
        /// Connection is null because Connect never ran.
        /// </summary>
        public async Task Disconnect()
        {
            try
            {
                await Connection.StopAsync();
                await Connection.DisposeAsync();
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
        }

        private void ApplyConnectionHandlers()
        {
            Connection.Closed += (Func<Exception, Task>)(ex => Task.CompletedTask);
            Connection.Reconnected += Connection_Reconnected;
            // No message is shown. Disconnect is queued on the thread pool and not awaited, so the
            // handler returns at once.
            Connection.On("LoginOut", async () =>
            {
                _ = Task.Run(() => this.Disconnect());
            });

            // Each handler forwards its arguments unchanged to the matching event. The server
            // method names and argument types must match what the hub sends.
            Connection.On<IShapeOutput[]>("OnSaveSolids", (objs) =>
            {
                OnSaveSolids?.Invoke(this, objs);
            });
            Connection.On<Guid, string, string, IShapeOutput[], IShapeOutput[]>("ChangeShapes", (commitId, commitType, from, news, deletes) =>
            {
                this.OnChangeShapes?.Invoke(commitId, commitType, from, news, deletes);
            });
            Connection.On<IShapeOutput[]>("OnDeleteSolids", (objs) =>
            {
                OnDeleteSolids?.Invoke(this, objs);
            });
        }

        /// <summary>
        /// SignalR supplies the new connection id, which subscribers receive as the event argument.
        /// </summary>
        private async Task Connection_Reconnected(string arg)
        {
            OnReconnected?.Invoke(this, arg);
        }
        /// <summary>
        /// Throws if no connection has been built. A HubException is logged and returned as null,
        /// while other exceptions, such as cancellation or an inactive connection, propagate.
        /// </summary>
        public async Task<object> InvokeCoreAsync(string methodName, Type returnType, object[] args, System.Threading.CancellationToken cancellationToken)
        {
            if (Connection == null)
            {
                throw new ArgumentNullException("Connection is null");
            }
            try
            {
                return await Connection.InvokeCoreAsync(methodName, returnType, args, cancellationToken);
            }
            catch (HubException e)
            {
                Log.Error(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// Works like the overload above without a result. A server-side HubException is only
        /// logged, so the caller sees success.
        /// </summary>
        public async Task InvokeCoreAsync(string methodName, object[] args, System.Threading.CancellationToken cancellationToken = default)
        {
            if (Connection == null)
            {
                throw new ArgumentNullException("Connection is null");
            }
            try
            {
                await Connection.InvokeCoreAsync(methodName, args, cancellationToken);
            }
            catch (HubException e)
            {
                Log.Error(e.ToString());
            }
        }
        /// <summary>
        /// These events are raised only from the hub handlers registered in
        /// ApplyConnectionHandlers.
        /// </summary>
        public event EventHandler<IShapeOutput[]> OnSaveSolids;
        public event EventHandler<IShapeOutput[]> OnDeleteSolids;
        public event EventHandler<string> OnReconnected;
        public event Action<Guid, string, string, IShapeOutput[], IShapeOutput[]> OnChangeShapes;
    }
}
