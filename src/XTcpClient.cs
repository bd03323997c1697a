using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading.Tasks;

public class DSCClientConnectedEventArgs : EventArgs
{
}

public class DSCClientErrorEventArgs : EventArgs
{
}

/// <summary>
/// A TCP client that connects and reads in the background; the frame takes the messages with Loop.
/// </summary>
public class XTcpClient
{
    public event EventHandler<DSCClientConnectedEventArgs> OnConnected;
    public event EventHandler<DSCClientConnectedEventArgs> OnDisconnected;
    public event EventHandler<DSCClientErrorEventArgs> OnError;

    private TcpClient _client;
    private readonly ConcurrentQueue<MessageData> _messages = new ConcurrentQueue<MessageData>();

    public bool Connected { get; private set; }

    /// <summary>Starts connecting; OnConnected is raised when the attempt ends, Connected telling how.</summary>
    public void Connect(string ip, int port)
    {
        var client = new TcpClient();
        _client = client;
        client.ConnectAsync(ip, port).ContinueWith(attempt =>
        {
            Connected = attempt.Status == TaskStatus.RanToCompletion;
            if (OnConnected != null)
                OnConnected(this, new DSCClientConnectedEventArgs());
            if (Connected)
                Task.Run(() => Read(client));
        });
    }

    private void Read(TcpClient client)
    {
        try
        {
            MessageParse.Receive(client.GetStream(), _messages.Enqueue);
        }
        catch (Exception)
        {
            if (Connected)
                Error();
            return;
        }
        // A Close of our own ends the read too; only the server's close is a disconnect.
        if (!Connected)
            return;
        Connected = false;
        if (OnDisconnected != null)
            OnDisconnected(this, new DSCClientConnectedEventArgs());
    }

    /// <summary>The next message received, or null.</summary>
    public MessageData Loop()
    {
        MessageData message;
        return _messages.TryDequeue(out message) ? message : null;
    }

    public void Send(byte[] data)
    {
        try
        {
            _client.GetStream().Write(data, 0, data.Length);
        }
        catch (Exception)
        {
            Error();
        }
    }

    public void Close()
    {
        Connected = false;
        _client.Close();
    }

    private void Error()
    {
        Connected = false;
        if (OnError != null)
            OnError(this, new DSCClientErrorEventArgs());
    }
}
