using System;

namespace PlayFab.Internal
{
    /// <summary>
    /// Contract for the PlayFab signalR hub allowing cross platform
    /// integration into the PlayFab C# API libraries.
    /// </summary>
    public interface IPlayFabSignalR
    {
        /// <summary>
        /// Event for when let you know if something was pushed to the client.
        /// </summary>
        event Action<string> OnReceived;
        /// <summary>
        /// Event for when the client was successfully reconnected to the signalR hub.
        /// </summary>
        event Action OnReconnected;
        /// <summary>
        /// Event for when the client was disconnect from the signalR hub.
        /// </summary>
        event Action OnDisconnected;
        /// <summary>
        /// Event containing any error that occurred when on on signalR hub.
        /// </summary>
        event Action<Exception> OnError;

        /// <summary>
        /// Starts the PlayFab signalR connection with the given url.
        /// </summary>
        /// <param name="url">The connection url</param>
        /// <param name="hubName">The name of the hub</param>
        void Start(string url, string hubName);

        /// <summary>
        /// Stop the PlayFab signalR connection.
        /// </summary>
        void Stop();

        /// <summary>
        /// Called on updated from the PlayFab API Loop.
        /// </summary>
        void Update();

        /// <summary>
        /// Invokes a given method on the PlayFab signalR hub.
        /// </summary>
        /// <param name="api">The name of the API call.</param>
        /// <param name="resultCallback"></param>
        /// <param name="args">A list of parameters that will be passed to the PlayFab signalR hub.</param>
        void Invoke(string api, Action resultCallback, params object[] args);

        /// <summary>
        /// Subscribes to an event invoked by the PlayFab signalR hub
        /// </summary>
        /// <param name="onInvoked">The invocation that has been invoked by the PlayFab signalR hub.</param>
        /// <param name="resultCallback">Callback for the invocation event</param>
        void Subscribe(string onInvoked, Action<object[]> resultCallback);
    }
}
