/// <summary>
/// One message of the game protocol: its command id and the protobuf object it carries.
/// </summary>
public class LMPacket
{
	public ushort Command { get; set; }
	public object Data { get; set; }

	// Callers pass the command as an int literal, a cast PAProtocols value or the enum itself.
	public static LMPacket Factory(uint command, object message)
	{
		LMPacket packet = new LMPacket();
		packet.Command = (ushort)command;
		packet.Data = message;
		return packet;
	}

	public static LMPacket Factory(PAProtocols command, object message)
	{
		return Factory((uint)command, message);
	}
}
