using System.IO;

/// <summary>
/// Turns packets into wire frames and frames back into packets.
/// </summary>
public abstract class LMPacketAssemble
{
	// Writes the whole frame into a seekable stream.
	public abstract void Assemble(Stream stream, LMPacket pack);

	// Takes one read from the socket; returns a whole packet, or null while a frame is incomplete.
	public abstract LMPacket Disassemble(byte[] buffer, int nRead);
}
