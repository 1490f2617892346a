/*
 * Wraps a MemoryStream with either a BinaryWriter or a BinaryReader, depending on the constructor:
 * the empty one builds a packet to send, and the byte-array one reads a received packet. Each
 * Serialize overload has a Deserialize overload that reads its bytes back, so the reader must call
 * them in the same order and with the same types as the writer.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// A network packet: values are written in order and read back in the same order on the other side.
/// </summary>
public class ByteStream {

	private MemoryStream stream;
	private BinaryWriter writer;
	private BinaryReader reader;

	/// <summary>
	/// Only the writer is set, so calling Deserialize on this instance throws; the byte-array
	/// constructor leaves writer null in the same way.
	/// </summary>
	public ByteStream () {
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public ByteStream (byte[] bytes) {
		stream = new MemoryStream(bytes);
		reader = new BinaryReader(stream);
	}

	/// <summary>
	/// ToArray copies the whole buffer whatever the position, which for a writing stream is every
	/// value written so far.
	/// </summary>
	public byte[] Bytes {
		get { return stream.ToArray(); }
	}

	public void Serialize (int value) { writer.Write(value); }
	public void Serialize (byte value) { writer.Write(value); }
	public void Serialize (float value) { writer.Write(value); }
	public void Serialize (bool value) { writer.Write(value); }
	/// <summary>
	/// A null string is written as empty, so the reader gets an empty string back and never null.
	/// </summary>
	public void Serialize (string value) { writer.Write(value ?? string.Empty); }
	/// <summary>
	/// Written as three floats in x, y, z order (12 bytes); a Quaternion takes four floats, x, y,
	/// z, w (16 bytes).
	/// </summary>
	public void Serialize (Vector3 value) {
		writer.Write(value.x);
		writer.Write(value.y);
		writer.Write(value.z);
	}
	public void Serialize (Quaternion value) {
		writer.Write(value.x);
		writer.Write(value.y);
		writer.Write(value.z);
		writer.Write(value.w);
	}

	public void Deserialize (ref int value) { value = reader.ReadInt32(); }
	public void Deserialize (ref byte value) { value = reader.ReadByte(); }
	public void Deserialize (ref float value) { value = reader.ReadSingle(); }
	public void Deserialize (ref bool value) { value = reader.ReadBoolean(); }
	public void Deserialize (ref string value) { value = reader.ReadString(); }
	/// <summary>
	/// C# evaluates arguments left to right, so the three reads fill x, y and z in the order they
	/// were written.
	/// </summary>
	public void Deserialize (ref Vector3 value) { value = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }
	public void Deserialize (ref Quaternion value) { value = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }
}
