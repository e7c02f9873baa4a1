/*
 * Keeps one SignalR client connection to the sketch hub and turns the hub's pushed messages into
 * .NET events. Connect builds a new HubConnection with MessagePack serialization and automatic
 * reconnect, registers the server-method handlers through ApplyConnectionHandlers, and then starts
 * it. From then on, shape additions, changes and deletions, errors and typical-floor updates reach
 * subscribers as events raised from inside SignalR's handlers. The access token is looked up once
 * and reused for the URL and for each token request. Calls to the hub go through the two
 * InvokeCoreAsync overloads, which need Connect to have built a connection first.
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
using System.Windows;
using Log = Serilog.Log;

namespace Peldatro.Plugin.Graphics.Services
{
    public class SketchSocket : ISketchSocket
    {
        /// <summary>
        /// Cached token. Null or empty means it has not been fetched yet, so the getter loads it
        /// again.
        /// </summary>
        private string _AccessToken = null;
        public string AccessToken
        {
            get
            {
                // The user token info is read only while the cache is null or empty. Once a
                // non-empty token is stored, later reads return it without another lookup.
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
        /// False before Connect has built a connection, and also while reconnecting or after
        /// Disconnect, because only the Connected state counts.
        /// </summary>
        public bool IsConnected => Connection?.State == HubConnectionState.Connected;
        public event EventHandler<IShapeOutput[]> OnNewShapes;
        public event Action<Guid, string, string, IShapeOutput[], IShapeOutput[]> OnChangeShapes;
        public event EventHandler<IShapeOutput[]> OnDeleteShapes;
        public event EventHandler<string> OnReconnected;

        public event Action Connected;
        public event Action<string, bool> OnError;
        public event Action<Shared.Events.TypicalFloorsData, bool> OnTypicalFloorsChanged;
        public async Task<bool> Connect(string host)
        {
            try
            {
                // Only a connection in the Connected state is stopped and disposed before it is
                // replaced. Errors while tearing it down are ignored so that a new connection can
                // still be built.
                if (Connection?.State == HubConnectionState.Connected)
                    try
                    {
                        await Connection.StopAsync();
                        await Connection.DisposeAsync();
                    }
                    catch { }
                HubConnectionBuilder into = new HubConnectionBuilder();
                into.Services.AddScoped<ILoggerFactory, LoggerFactory>();
                into.Services.AddScoped<IOptionsFactory<MessagePackSerializerOptions>, OptionsFactory<MessagePackSerializerOptions>>();
                // Whitespace and every trailing slash are removed before the hub path is appended.
                // For example, " srv// " becomes "srv/SketchHub?Bearer=" followed by the token.
                Connection = into
                    .WithUrl(host.Trim().TrimEnd('/') + $"/SketchHub?Bearer={AccessToken}", options =>
                    {
                        options.CloseTimeout = TimeSpan.FromMinutes(10);
                        // The provider reads the AccessToken property each time the client asks
                        // for a token, so it returns the same cached value that went into the
                        // query string.
                        options.AccessTokenProvider = () => Task.FromResult(AccessToken);
                        options.ApplicationMaxBufferSize = 999999999999;
                        options.TransportMaxBufferSize = 999999999999;
                        options.Headers.Add("ClientCode", "RHI");
                    })
                    .WithAutomaticReconnect(new SketchRetryPolicy())
                    .AddMessagePackProtocol(options =>
                    {
                        options.SerializerOptions = PeldatroMessagePackOptions.SerializerOptions;
                    })
                    .Build();
                // If nothing arrives from the server for 90 seconds, the client treats the
                // connection as lost, and the automatic reconnect policy then takes over.
                Connection.ServerTimeout = TimeSpan.FromMinutes(1.5);
                // Handlers are registered before StartAsync so that a message pushed right after
                // the handshake finds its method already registered.
                this.ApplyConnectionHandlers();
                Log.Information("开始建立连接");
                await Connection.StartAsync();
                // Connected fires only after StartAsync succeeds. A failure goes to the catch
                // block, and the event is not raised.
                Connected?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                // Besides the log entry, the full exception text overwrites a file on the user's
                // desktop. The caller only sees false.
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "SketchSocketError.txt"), ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Any exception is swallowed, including the one thrown when Connect never ran and
        /// Connection is null. Connection still points to the stopped object afterwards, so
        /// IsConnected reports false.
        /// </summary>
        public async Task Disconnect()
        {
            try
            {
                await Connection.StopAsync();
                await Connection.DisposeAsync();
            }
            catch (Exception) { }
        }


        private void ApplyConnectionHandlers()
        {
            // The Closed handler does nothing, so a final close after the reconnect attempts give
            // up is not reported to subscribers.
            Connection.Closed += (Func<Exception, Task>)(ex => Task.CompletedTask);
            Connection.Reconnected += Connection_Reconnected;
            // MessageBox.Show blocks until the user dismisses it. Only then is Disconnect queued
            // on the thread pool, and it is not awaited.
            Connection.On("LoginOut", async () =>
            {
                MessageBox.Show("此账号已在其他地方登录，请重新");
                _ = Task.Run(() => this.Disconnect());
            });
            // Server methods are matched by name, and the generic argument types must match what
            // the hub sends. Each handler forwards its arguments to the matching event unchanged
            // and in the same order.
            Connection.On<Guid, string, string, IShapeOutput[], IShapeOutput[]>("ChangeShapes", (commitId, commitType, from, news, deletes) =>
            {
                this.OnChangeShapes?.Invoke(commitId, commitType, from, news, deletes);
            });
            Connection.On<IShapeOutput[]>("NewShapes", (objs) =>
            {
                OnNewShapes?.Invoke(this, objs);
            });
            Connection.On<IShapeOutput[]>("DeleteShapes", (objs) =>
            {
                OnDeleteShapes?.Invoke(this, objs);
            });
            Connection.On<string, bool>("Error", (message, isWallBase) =>
            {
                OnError?.Invoke(message, isWallBase);
            });

            //推送-标准层发生变化
            Connection.On<Shared.Events.TypicalFloorsData, bool>("TypicalFloorsChanged", (typicalFloorsData, refreshData) =>
            {
                OnTypicalFloorsChanged?.Invoke(typicalFloorsData, refreshData);
            });

        }

        /// <summary>
        /// SignalR passes the new connection id here, and it is forwarded as the event argument.
        /// </summary>
        private Task Connection_Reconnected(string arg)
        {
            OnReconnected?.Invoke(this, arg);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Throws if Connect has never built a connection. A HubException reported by the server is
        /// logged and becomes a null result, so callers cannot tell it apart from a null returned
        /// by the hub method. Other exceptions, such as cancellation or calling on an inactive
        /// connection, propagate.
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
        /// Works like the overload above but returns no result. A HubException is only logged, so
        /// the call completes normally and the caller is not told that the hub method failed.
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
    }
}
