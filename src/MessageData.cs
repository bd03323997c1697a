/// <summary>
/// Header fields of one message; nothing here ties Length to the size of the body array.
/// </summary>
public class Message_Head
{
    #region ATTRIBUTE
    /// <summary>
    /// HEAD 1
    /// </summary>
    public byte HEAD_0 { get; set; }
    /// <summary>
    /// HEAD 2
    /// </summary>
    public byte HEAD_1 { get; set; }
    /// <summary>
    /// HEAD 3
    /// </summary>
    public byte HEAD_2 { get; set; }
    /// <summary>
    /// HEAD 4
    /// </summary>
    public byte HEAD_3 { get; set; }
    /// <summary>
    /// Gets or sets the proto version.
    /// </summary>
    /// <value>The proto version.</value>
    public byte ProtoVersion { get; set; }
    /// <summary>
    /// The current server version
    /// </summary>
    /// <value>The version.</value>
    public int ServerVersion { get; set; }
    /// <summary>
    /// Gets or sets the length.
    /// </summary>
    /// <value>The length.</value>
    public int Length { get; set; }
    #endregion

    #region CONSTRUCTOR
    public Message_Head()
    {
    }
    #endregion
}

/// <summary>
/// iCommand is the command id given to Send; body stays null until set.
/// </summary>
public class Message_Body
{
    #region ATTRIBUTE
    /// <summary>
    /// The command.
    /// </summary>
    public int iCommand { get; set; }
    /// <summary>
    /// The body.
    /// </summary>
    public  byte[] body { get; set; }
    #endregion

    #region CONSTRUCTOR
    public Message_Body()
    {
    }
    #endregion
}

/// <summary>
/// Pairs a header with a body; both are null until assigned.
/// </summary>
public class MessageData
{
    #region ATTRIBUTE
    /// <summary>
    /// The head.
    /// </summary>
    public Message_Head head { get; set; }
    /// <summary>
    /// The body.
    /// </summary>
    public Message_Body body { get; set; }
    #endregion

    #region CONSTRUCTOR

    public MessageData()
    {
    }
    #endregion
}
