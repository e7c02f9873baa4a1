/*
 * Declares the connection to the solid service. It has the same connect and hub-call members as
 * the sketch connection, and events for solids saved or deleted by the service, for reconnects and
 * for changed shapes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Graphics.Services
{
    /// <summary>
    /// The connection to the solid service: its pushes as events, and hub calls.
    /// </summary>
    public interface ISolidSocket
    {
        bool IsConnected { get; }

        Task<bool> Connect(string host);

        Task Disconnect();

        /// <summary>
        /// The result is typed object, so the caller casts it to the returnType it passed.
        /// </summary>
        Task<object> InvokeCoreAsync(string methodName, Type returnType, object[] args, CancellationToken cancellationToken = default);

        Task InvokeCoreAsync(string methodName, object[] args, CancellationToken cancellationToken = default);

        event EventHandler<IShapeOutput[]> OnSaveSolids;
        event EventHandler<IShapeOutput[]> OnDeleteSolids;
        event EventHandler<string> OnReconnected;
        event Action<Guid, string, string, IShapeOutput[], IShapeOutput[]> OnChangeShapes;
    }
}
