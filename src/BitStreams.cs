/// <summary>
/// Packs values of 1 to 32 bits into big-endian 32-bit words and reads them back in the same order.
/// BitOutputStream fills a pending word from its top bit down and moves it into a growing word
/// array when it is full. ToByteArray pads the last word and emits each word most significant byte
/// first, and the BitInputStream constructor rebuilds the words from those bytes.
/// </summary>
public class BitInputStream
{
	private int m_numBits;
	private int m_pos;
	private uint m_word;
	private uint[] m_buf;
	
	public BitInputStream(byte[] buf)
	{
		// Only whole 4-byte groups become words; a trailing 1 to 3 bytes are dropped.
		m_buf = new uint[buf.Length / 4];
		for (int i = 0, j = 0; i != m_buf.Length; i++, j+=4)
		{
			m_buf[i] = ((uint) buf[j]) << 24 | ((uint) buf[j+1]) << 16
					 | ((uint) buf[j+2]) << 8 | ((uint) buf[j+3]);
		}
		Reset();
	}
	
	public void Reset()
	{
		m_pos = 0;
		m_word = 0;
		m_numBits = 0;
	}
	
	public uint ReadUInt(uint numBits)
	{
		// m_word keeps its unread bits at the top with zeros below. Example: with 5 bits left,
		// reading 8 takes those 5 here and gives overflow -3. The next word x then supplies its
		// top 3 bits through x >> 29, and x << 3 becomes m_word with 29 bits left.
		uint val = (m_word >> (32 - ((int) numBits)));
		int overflow = m_numBits - ((int) numBits);
		if (overflow < 0)
		{
			uint x = m_buf[m_pos++];
			// Shifting in two steps lets a full 32-bit shift yield zero, since C# masks shift
			// counts to 5 bits.
			m_word = x << (-1 - overflow) << 1;
			m_numBits = 32 + overflow;
			val |= x >> m_numBits;
		}
		else
		{
			m_word <<= (int) numBits;
			m_numBits = overflow;
		}
		return val;
	}
	
	public int ReadInt(uint numBits)
	{
		int shiftUp = 32 - ((int) numBits);
		uint val = ReadUInt(numBits);
		// Moves the field's top bit to bit 31, then shifts back arithmetically to sign-extend; 4
		// bits 1110 give -2.
		return (((int) val) << shiftUp) >> shiftUp;
	}
	
	public uint ReadUInt()
	{
		uint val = m_word;
		uint x = m_buf[m_pos++];
		m_word = x << (31 - m_numBits) << 1;
		val |= x >> m_numBits;
		return val;
	}
	
	public int ReadInt()
	{
		return (int) ReadUInt();
	}
	public ushort ReadUShort()
	{
		return (ushort) ReadUInt(16);
	}
	public short ReadShort()
	{
		return (short) ReadInt(16);
	}
	public byte ReadByte()
	{
		return (byte) ReadUInt(8);
	}
	public sbyte ReadSByte()
	{
		return (sbyte) ReadInt(8);
	}
	public float ReadFloat()
	{
		return FloatUtils.BitsToFloat(ReadUInt());
	}
	public bool ReadBool()
	{
		return ReadUInt(1) != 0;
	}
}

public class BitOutputStream
{
	private int m_capacity;
	private int m_numWords;
	private int m_numUnusedBits;
	private uint m_word;
	private uint[] m_buf;
	
	public BitOutputStream(int capacity)
	{
		m_capacity = capacity / 4;
		m_buf = new uint[m_capacity];
		m_numWords = 0;
		m_numUnusedBits = 32;
	}
	
	public void Reset()
	{
		m_numWords = 0;
		m_numUnusedBits = 32;
		m_word = 0;
	}
	
	public void Write(uint val, uint numBits)
	{
		int overflow = ((int) numBits) - m_numUnusedBits;
		if (overflow >= 0)
		{
			if (m_capacity == m_numWords)
			{
				m_capacity <<= 1;
				uint[] newBuf = new uint[m_capacity];
				m_buf.CopyTo(newBuf, 0);
				m_buf = newBuf;
			}
			// The pending word is completed with val's top bits and stored, and the overflow low
			// bits begin the next word. With 5 bits free, writing 8 stores val >> 3 and keeps val
			// << 29 with 29 bits free.
			m_buf[m_numWords++] = m_word | (val >> overflow);
			m_numUnusedBits = 32 - overflow;
			m_word = (val << (m_numUnusedBits - 1)) << 1;
		}
		else
		{
			m_numUnusedBits = -overflow;
			m_word |= (val << (m_numUnusedBits & 31));
		}
	}
	
	public void Write(int val, uint numBits)
	{
		// Masks to numBits so the sign bits of a negative value are not ORed over earlier pending
		// bits.
		Write(((uint) val) & (numBits < 32 ? (1u << ((int) numBits)) - 1u : uint.MaxValue), numBits);
	}
	public void Write(uint val)
	{
		if (m_capacity == m_numWords)
		{
			m_capacity <<= 1;
			uint[] newBuf = new uint[m_capacity];
			m_buf.CopyTo(newBuf, 0);
			m_buf = newBuf;
		}
		int shiftUp = 32 - m_numUnusedBits;
		m_buf[m_numWords++] = m_word | (val >> shiftUp);
		m_word = (val << (m_numUnusedBits - 1)) << 1;
	}
	public void Write(int val)
	{
		Write((uint) val);
	}
	public void Write(ushort val)
	{
		Write((uint) val, 16);
	}
	public void Write(short val)
	{
		Write((uint) (val & 0xffff), 16);
	}
	public void Write(byte val)
	{
		Write((uint) val, 8);
	}
	public void Write(sbyte val)
	{
		Write((uint) (val & 0xff), 8);
	}
	public void Write(float val)
	{
		Write(FloatUtils.FloatToBits(val));
	}
	public void Write(bool val)
	{
		Write((uint) (val ? 1 : 0), 1);
	}
	
	public byte[] ToByteArray()
	{
		// Zero-pads a partial word so it is stored; later writes start on a fresh word.
		if (m_numUnusedBits < 32)
		{
			Write(0u, (uint) m_numUnusedBits);
		}
		byte[] buf = new byte[m_numWords * 4];
		for (int i = 0, j = 0; i != m_numWords; i++, j+=4)
		{
			uint val = m_buf[i];
			buf[j] = (byte) (val >> 24);
			buf[j+1] = (byte) ((val >> 16) & 0xFF);
			buf[j+2] = (byte) ((val >> 8) & 0xFF);
			buf[j+3] = (byte) (val & 0xFF);
		}
		return buf;
	}
}
