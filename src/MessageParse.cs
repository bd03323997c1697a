using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// One frame, big-endian: HEAD_0..HEAD_3, ProtoVersion, ServerVersion, Length (the body's byte count),
/// iCommand, then the body (UTF-8 JSON).
/// </summary>
public class MessageParse
{
    public const byte HEAD_0 = 0x58, HEAD_1 = 0x53, HEAD_2 = 0x4C, HEAD_3 = 0x54;
    public const byte ProtoVersion = 1;
    public const int HeadSize = 17;

    public static byte[] Parse(int serverVersion, int iCommand, string message)
    {
        if (message == null)
            return null;

        var body = Encoding.UTF8.GetBytes(message);
        var frame = new byte[HeadSize + body.Length];
        frame[0] = HEAD_0;
        frame[1] = HEAD_1;
        frame[2] = HEAD_2;
        frame[3] = HEAD_3;
        frame[4] = ProtoVersion;
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(5), serverVersion);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(9), body.Length);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(13), iCommand);
        body.CopyTo(frame, HeadSize);
        return frame;
    }

    /// <summary>
    /// Takes the next complete frame off the bytes received so far; null while it is incomplete,
    /// leaving the part for the next read.
    /// </summary>
    public static MessageData Read(List<byte> received)
    {
        if (received.Count < HeadSize)
            return null;

        var head = received.GetRange(0, HeadSize).ToArray();
        var length = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(9));
        if (received.Count < HeadSize + length)
            return null;

        var body = received.GetRange(HeadSize, length).ToArray();
        received.RemoveRange(0, HeadSize + length);
        return new MessageData
        {
            head = new Message_Head
            {
                HEAD_0 = head[0], HEAD_1 = head[1], HEAD_2 = head[2], HEAD_3 = head[3], ProtoVersion = head[4],
                ServerVersion = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(5)), Length = length
            },
            body = new Message_Body { iCommand = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(13)), body = body }
        };
    }

    /// <summary>Reads the stream until it closes, handing on each complete message.</summary>
    public static void Receive(Stream stream, Action<MessageData> handle)
    {
        var received = new List<byte>();
        var buffer = new byte[4096];
        int count;
        while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
        {
            received.AddRange(new ArraySegment<byte>(buffer, 0, count));
            MessageData message;
            while ((message = Read(received)) != null)
                handle(message);
        }
    }
}
