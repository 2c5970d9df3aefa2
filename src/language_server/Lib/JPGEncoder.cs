/*
 * Encodes a texture into a JPEG byte array. The constructor copies the pixels and clamps quality.
 * doEncoding builds the zigzag order, the quantisation tables, the cosine table and the Huffman
 * codes, writes the header segments, then encodes every 8x8 block as three planes in turn. Bits go
 * through writeBits into a ByteArray, and GetBytes returns them only once isDone is set.
 */
using UnityEngine;

/// <summary>
/// A Huffman code: its length in bits and its value, written most significant bit first.
/// </summary>
class BitString {
	public int len;
	public int val;
}

// Baseline JPEG: YCbCr 4:4:4, 8x8 DCT, the standard quantisation tables scaled by quality (1-100)
// and the standard Huffman tables. The pixels are read in the constructor, so doEncoding may run on a thread.
public class JPGEncoder {
	public bool isDone = false;
	private BitmapData image;
	private int quality;
	private byte[] bytes = null;
	private ByteArray byteout;
	/// <summary>
	/// bytenew is the byte being filled, and bytepos is the next bit to set in it, counting down
	/// from 7 to 0.
	/// </summary>
	private int bytenew;
	private int bytepos;
	/// <summary>
	/// zigzag[k] is the row-major index of the k-th coefficient in zigzag order.
	/// </summary>
	private int[] zigzag = new int[64];
	private int[] lumTable = new int[64];
	private int[] chromaTable = new int[64];
	private float[] cosTable = new float[64];
	private BitString[] dcLumCodes, acLumCodes, dcChromaCodes, acChromaCodes;

	static readonly int[] lumBase = {
		16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55,
		14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
		18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92,
		49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
	/// <summary>
	/// Top-left 4x4 corner of the chroma table; every other entry is 99.
	/// </summary>
	static readonly int[] chromaCorner = { 17, 18, 24, 47, 18, 21, 26, 66, 24, 26, 56, 99, 47, 66, 99, 99 };
	/// <summary>
	/// Each of these arrays gives, for a Huffman table, how many codes there are of each length
	/// from 1 to 16 bits.
	/// </summary>
	static readonly int[] dcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
	static readonly int[] dcChromaBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
	static readonly int[] acLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
	static readonly int[] acChromaBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
	/// <summary>
	/// Symbols are stored as two hex digits each.
	/// </summary>
	const string dcValues = "000102030405060708090a0b";
	const string acLumValues =
		"01020300041105122131410613516107227114328191a1082342b1c11552d1f0" +
		"2433627282090a161718191a25262728292a3435363738393a434445464748494a535455565758595a636465666768696a737475767778797a838485868788898a92939495969798999aa2a3a4a5a6a7a8a9aab2b3b4b5b6b7b8b9bac2c3c4c5c6c7c8c9cad2d3d4d5d6d7d8d9dae1e2e3e4e5e6e7e8e9eaf1f2f3f4f5f6f7f8f9fa";
	const string acChromaValues =
		"000102031104052131061241510761711322328108144291a1b1c109233352f0" +
		"156272d10a162434e125f11718191a262728292a35363738393a434445464748494a535455565758595a636465666768696a737475767778797a82838485868788898a92939495969798999aa2a3a4a5a6a7a8a9aab2b3b4b5b6b7b8b9bac2c3c4c5c6c7c8c9cad2d3d4d5d6d7d8d9dae2e3e4e5e6e7e8e9eaf2f3f4f5f6f7f8f9fa";

	public JPGEncoder(Texture2D tex, float quality) {
		image = new BitmapData(tex);
		// Quality is truncated to an integer and clamped to 1..100, so 0 becomes 1, which keeps
		// 5000 / quality from dividing by zero.
		this.quality = System.Math.Max(1, System.Math.Min(100, (int)quality));
	}

	public byte[] GetBytes() {
		return bytes;
	}

	public void doEncoding() {
		// Resetting the output and the bit state means each call produces a complete, separate
		// file.
		isDone = false;
		setupTables();
		byteout = new ByteArray();
		bytenew = 0;
		bytepos = 7;
		writeWord(0xFFD8);
		writeHeaders();
		int[] lastDC = new int[3];
		float[][] blocks = { new float[64], new float[64], new float[64] };
		// Width and height need not be multiples of 8. At a width of 100 the last block column
		// reads x 96..103, and 100..103 are clamped to 99.
		for(int by = 0; by < image.height; by += 8) {
			for(int bx = 0; bx < image.width; bx += 8) {
				for(int i = 0; i < 64; i++) {
					// texture rows run bottom-up, JPEG rows top-down
					Color c = image.getPixelColor(bx + i % 8, image.height - 1 - by - i / 8);
					float r = c.r * 255f, g = c.g * 255f, b = c.b * 255f;
					// Only Y is shifted down by 128; the Cb and Cr formulas already centre on
					// zero.
					blocks[0][i] = 0.299f * r + 0.587f * g + 0.114f * b - 128f;
					blocks[1][i] = -0.168736f * r - 0.331264f * g + 0.5f * b;
					blocks[2][i] = 0.5f * r - 0.418688f * g - 0.081312f * b;
				}
				lastDC[0] = encodeBlock(blocks[0], lumTable, lastDC[0], dcLumCodes, acLumCodes);
				lastDC[1] = encodeBlock(blocks[1], chromaTable, lastDC[1], dcChromaCodes, acChromaCodes);
				lastDC[2] = encodeBlock(blocks[2], chromaTable, lastDC[2], dcChromaCodes, acChromaCodes);
			}
		}
		if(bytepos < 7) {
			// Fills the unused low bits with 1s. At bytepos 4, three bits are used, so five 1 bits
			// are written.
			writeBits(bytepos + 1, (1 << (bytepos + 1)) - 1);
		}
		writeWord(0xFFD9);
		bytes = byteout.GetAllBytes();
		isDone = true;
	}

	private void setupTables() {
		int n = 0;
		for(int s = 0; s < 15; s++) {
			for(int k = 0; k <= s; k++) {
				// s is row + column. Even diagonals run up and odd ones run down, which gives 0,
				// 1, 8, 16, 9, 2, and so on; cells outside 8x8 are skipped.
				int row = s % 2 == 0 ? s - k : k;
				if(row < 8 && s - row < 8) zigzag[n++] = row * 8 + s - row;
			}
		}
		// Quality 75 gives a scale of 50, so lumTable[0] = (16 * 50 + 50) / 100 = 8; quality 10
		// gives 500, so it becomes 80.
		int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
		for(int i = 0; i < 64; i++) {
			int chroma = (i / 8 < 4 && i % 8 < 4) ? chromaCorner[i / 8 * 4 + i % 8] : 99;
			lumTable[i] = System.Math.Max(1, System.Math.Min(255, (lumBase[i] * scale + 50) / 100));
			chromaTable[i] = System.Math.Max(1, System.Math.Min(255, (chroma * scale + 50) / 100));
			// Row u, column x holds c(u) * cos((2x + 1)uπ/16), with c = √(1/8) for u = 0 and 1/2
			// otherwise.
			cosTable[i] = (float)((i / 8 == 0 ? System.Math.Sqrt(0.125) : 0.5) * System.Math.Cos((2 * (i % 8) + 1) * (i / 8) * System.Math.PI / 16));
		}
		dcLumCodes = buildCodes(dcLumBits, dcValues);
		acLumCodes = buildCodes(acLumBits, acLumValues);
		dcChromaCodes = buildCodes(dcChromaBits, dcValues);
		acChromaCodes = buildCodes(acChromaBits, acChromaValues);
	}

	/// <summary>
	/// Codes of each length are consecutive, and the counter shifts left when the length grows.
	/// Counts of 0 at length 1 and 2 at length 2 give 00 and 01, and length 3 then starts at 100.
	/// The codes are indexed by symbol.
	/// </summary>
	private BitString[] buildCodes(int[] bits, string values) {
		BitString[] codes = new BitString[256];
		int code = 0, k = 0;
		for(int len = 1; len <= 16; len++) {
			for(int i = 0; i < bits[len - 1]; i++, k++) {
				BitString bs = new BitString();
				bs.len = len;
				bs.val = code++;
				codes[System.Convert.ToInt32(values.Substring(k * 2, 2), 16)] = bs;
			}
			code <<= 1;
		}
		return codes;
	}

	private void writeHeaders() {
		writeWord(0xFFE0); // APP0, JFIF 1.1, no thumbnail
		writeWord(16);
		foreach(char ch in "JFIF") writeByte(ch);
		writeByte(0);
		writeWord(0x0101);
		writeByte(0);
		writeWord(1);
		writeWord(1);
		writeWord(0);
		writeWord(0xFFDB); // DQT
		// 2 length bytes plus two tables of 1 id byte and 64 values = 132.
		writeWord(132);
		writeByte(0);
		for(int k = 0; k < 64; k++) writeByte(lumTable[zigzag[k]]);
		writeByte(1);
		for(int k = 0; k < 64; k++) writeByte(chromaTable[zigzag[k]]);
		writeWord(0xFFC0); // SOF0
		writeWord(17);
		writeByte(8);
		writeWord(image.height);
		writeWord(image.width);
		writeByte(3);
		for(int c = 1; c <= 3; c++) {
			writeByte(c);
			// 0x11 means no subsampling. Y uses quantisation table 0; Cb and Cr use table 1.
			writeByte(0x11);
			writeByte(c == 1 ? 0 : 1);
		}
		writeWord(0xFFC4); // DHT
		// 2 length bytes plus, for each of the four tables, 1 class byte, 16 counts and its
		// symbols.
		writeWord(418);
		writeTable(0x00, dcLumBits, dcValues);
		writeTable(0x10, acLumBits, acLumValues);
		writeTable(0x01, dcChromaBits, dcValues);
		writeTable(0x11, acChromaBits, acChromaValues);
		writeWord(0xFFDA); // SOS
		writeWord(12);
		writeByte(3);
		for(int c = 1; c <= 3; c++) {
			writeByte(c);
			// These match the class/ID bytes passed to writeTable: Y uses Huffman tables 0, and
			// chroma uses tables 1.
			writeByte(c == 1 ? 0x00 : 0x11);
		}
		// Coefficients 0 to 63 with no successive approximation, so each block is sent whole in
		// one scan.
		writeByte(0);
		writeByte(63);
		writeByte(0);
	}

	private void writeTable(int classAndID, int[] bits, string values) {
		writeByte(classAndID);
		foreach(int count in bits) writeByte(count);
		for(int k = 0; k < values.Length; k += 2) writeByte(System.Convert.ToInt32(values.Substring(k, 2), 16));
	}

	private int encodeBlock(float[] data, int[] table, int lastDC, BitString[] dcCodes, BitString[] acCodes) {
		float[] rows = new float[64];
		int[] quantized = new int[64];
		for(int v = 0; v < 8; v++) {
			for(int x = 0; x < 8; x++) {
				float sum = 0f;
				// First pass: a vertical transform of each column into rows[v * 8 + x]; the second
				// loop then transforms horizontally.
				for(int y = 0; y < 8; y++) sum += cosTable[v * 8 + y] * data[y * 8 + x];
				rows[v * 8 + x] = sum;
			}
		}
		for(int v = 0; v < 8; v++) {
			for(int u = 0; u < 8; u++) {
				float sum = 0f;
				for(int x = 0; x < 8; x++) sum += cosTable[u * 8 + x] * rows[v * 8 + x];
				quantized[v * 8 + u] = (int)System.Math.Round(sum / table[v * 8 + u]);
			}
		}
		// DC is sent as the difference from the previous block of the same component, which is why
		// the raw DC is returned.
		writeValue(quantized[0] - lastDC, dcCodes, 0);
		int run = 0;
		for(int k = 1; k < 64; k++) {
			int value = quantized[zigzag[k]];
			if(value == 0) {
				run++;
				continue;
			}
			// Each run of 16 zeros beyond 15 is sent as symbol 0xF0. With 20 zeros before a 3, one
			// 0xF0 is written, then symbol 0x42.
			for(; run > 15; run -= 16) writeBits(acCodes[0xF0].len, acCodes[0xF0].val);
			writeValue(value, acCodes, run << 4);
			run = 0;
		}
		// Trailing zeros end the block with symbol 0.
		if(run > 0) writeBits(acCodes[0].len, acCodes[0].val);
		return quantized[0];
	}

	// the size category's code, then the value's low bits (negative values as value - 1)
	private void writeValue(int value, BitString[] codes, int runBits) {
		// 3 has size 2 and is sent as 11; -3 becomes -3 + 4 - 1 = 0, sent as 00.
		int magnitude = value < 0 ? -value : value;
		int size = 0;
		while((magnitude >> size) != 0) size++;
		BitString code = codes[runBits | size];
		writeBits(code.len, code.val);
		if(size > 0) writeBits(size, value < 0 ? value + (1 << size) - 1 : value);
	}

	private void writeBits(int len, int val) {
		for(int i = len - 1; i >= 0; i--) {
			if((val & (1 << i)) != 0) bytenew |= 1 << bytepos;
			if(--bytepos < 0) {
				writeByte(bytenew);
				// Any 0xFF in the coded data is followed by a 0 byte so that it cannot be read as
				// a marker.
				if(bytenew == 0xFF) writeByte(0);
				bytenew = 0;
				bytepos = 7;
			}
		}
	}

	private void writeByte(int value) {
		byteout.writeByte((byte)value);
	}

	/// <summary>
	/// Big-endian, as JPEG markers and lengths require.
	/// </summary>
	private void writeWord(int value) {
		writeByte(value >> 8);
		writeByte(value & 0xFF);
	}
}
