/*
 * Declares the connection to the sketch service. Connect takes a host and reports success as a
 * bool. The two InvokeCoreAsync overloads call a named hub method, one of them with a result of
 * returnType. The events carry what the service pushes: new, changed and deleted shapes,
 * reconnects, errors and typical-floor changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Shared.Events;

namespace Peldatro.Plugin.Graphics.Services
{
    /// <summary>
    /// The connection to the sketch service: its pushes as events, and hub calls.
    /// </summary>
    public interface ISketchSocket
    {
        bool IsConnected { get; }

        Task<bool> Connect(string host);

        Task Disconnect();

        /// <summary>
        /// The result comes back typed as object, so callers cast it to the type they passed as
        /// returnType.
        /// </summary>
        Task<object> InvokeCoreAsync(string methodName, Type returnType, object[] args, CancellationToken cancellationToken = default);

        Task InvokeCoreAsync(string methodName, object[] args, CancellationToken cancellationToken = default);

        event EventHandler<IShapeOutput[]> OnNewShapes;
        event Action<Guid, string, string, IShapeOutput[], IShapeOutput[]> OnChangeShapes;
        event EventHandler<IShapeOutput[]> OnDeleteShapes;
        event EventHandler<string> OnReconnected;
        event Action Connected;
        event Action<string, bool> OnError;
        event Action<TypicalFloorsData, bool> OnTypicalFloorsChanged;
    }
}
