/// <summary>
/// Pairs a recorded time with the raw bytes of one message.
/// </summary>
public struct MessageRecord
{
    public float RecordTime;
    public byte[] MessageBuffer;
}
