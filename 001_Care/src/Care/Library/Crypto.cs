/*
 * Seals and opens relay payloads. Encrypt draws a fresh message counter, Transform XORs the data
 * with an AES keystream built from the nonce and that counter, and Tag appends a truncated HMAC.
 * Decrypt checks the tag first, then rebuilds the same keystream from the counter carried in the
 * data. Both ends must hold the same cipher key, nonce and MAC key.
 */
using System;
using System.Security.Cryptography;

namespace Care.Library
{
	/// <summary>
	/// Payload cipher of the relay session: AES in counter mode with the session's cipher key and nonce, and an
	/// HMAC-SHA256 tag (first 16 bytes) over the session id, the message counter and the cipher text.
	/// Sealed form: [u64 counter][cipher text][tag].
	/// </summary>
	public class Crypto
	{
		const int COUNTER_SIZE = 8;
		const int TAG_SIZE = 16;
		const int BLOCK_SIZE = 16;

		byte[] _sid;
		byte[] _nonce = new byte[COUNTER_SIZE];
		byte[] _macKey;
		ICryptoTransform _aes;
		long _counter;

		public Crypto(Guid sid, byte[] cipherKey, byte[] cipherNonce, byte[] macKey)
		{
			_sid = Util.GuidToUUIDBytes(sid);
			Buffer.BlockCopy(cipherNonce, 0, _nonce, 0, Math.Min(cipherNonce.Length, COUNTER_SIZE));
			_macKey = macKey;

			// ECB without padding serves only as the raw block function, turning one 16-byte
			// counter block into 16 keystream bytes per call. That is why decryption also uses the
			// encryptor.
			var aes = Aes.Create();
			aes.Mode = CipherMode.ECB;
			aes.Padding = PaddingMode.None;
			aes.Key = cipherKey;
			_aes = aes.CreateEncryptor();

			var start = new byte[COUNTER_SIZE];
			new RNGCryptoServiceProvider().GetBytes(start);
			// The mask keeps bits 32 to 62 of the random value, so the counter starts non-negative
			// with its low 32 bits at zero.
			_counter = BitConverter.ToInt64(start, 0) & 0x7fffffff00000000L;
		}

		public byte[] Encrypt(byte[] plain)
		{
			byte[] counter;
			lock (_aes) {
				counter = BitConverter.GetBytes(++_counter);
			}
			byte[] sealedData = new byte[COUNTER_SIZE + plain.Length + TAG_SIZE];
			Buffer.BlockCopy(counter, 0, sealedData, 0, COUNTER_SIZE);
			Transform(counter, plain, 0, sealedData, COUNTER_SIZE, plain.Length);
			// The tag covers the counter and the cipher text, which are the first COUNTER_SIZE +
			// plain.Length bytes; Tag feeds the session id in ahead of them.
			Buffer.BlockCopy(Tag(sealedData, COUNTER_SIZE + plain.Length), 0, sealedData, COUNTER_SIZE + plain.Length, TAG_SIZE);
			return sealedData;
		}

		public byte[] Decrypt(byte[] sealedData)
		{
			int length = sealedData.Length - COUNTER_SIZE - TAG_SIZE;
			if (length < 0) {
				throw new CryptographicException("relay payload too short");
			}

			byte[] tag = Tag(sealedData, COUNTER_SIZE + length);
			// Every byte difference is ORed together rather than returning at the first mismatch,
			// so the check takes the same time wherever the bytes differ. It runs before anything
			// is decrypted.
			int diff = 0;
			for (int i = 0; i < TAG_SIZE; i++) {
				diff |= tag[i] ^ sealedData[COUNTER_SIZE + length + i];
			}
			if (diff != 0) {
				throw new CryptographicException("relay payload tag mismatch");
			}

			byte[] counter = new byte[COUNTER_SIZE];
			Buffer.BlockCopy(sealedData, 0, counter, 0, COUNTER_SIZE);
			byte[] plain = new byte[length];
			Transform(counter, sealedData, COUNTER_SIZE, plain, 0, length);
			return plain;
		}

		byte[] Tag(byte[] data, int length)
		{
			using (var hmac = new HMACSHA256(_macKey)) {
				hmac.TransformBlock(_sid, 0, _sid.Length, null, 0);
				hmac.TransformFinalBlock(data, 0, length);
				byte[] tag = new byte[TAG_SIZE];
				Buffer.BlockCopy(hmac.Hash, 0, tag, 0, TAG_SIZE);
				return tag;
			}
		}

		// Counter block: [nonce XOR message counter (8 bytes)][u64 block index, big-endian].
		void Transform(byte[] counter, byte[] src, int srcOffset, byte[] dst, int dstOffset, int length)
		{
			byte[] block = new byte[BLOCK_SIZE];
			byte[] stream = new byte[BLOCK_SIZE];
			for (int i = 0; i < COUNTER_SIZE; i++) {
				block[i] = (byte)(_nonce[i] ^ counter[i]);
			}
			// n counts 16-byte blocks and the last block may be partial. For example, a length of
			// 20 runs n = 0 and 1 and uses only 4 bytes of the second keystream block.
			for (long n = 0; n * BLOCK_SIZE < length; n++) {
				for (int i = 0; i < 8; i++) {
					block[BLOCK_SIZE - 1 - i] = (byte)(n >> (8 * i));
				}
				lock (_aes) {
					_aes.TransformBlock(block, 0, BLOCK_SIZE, stream, 0);
				}
				int count = (int)Math.Min(BLOCK_SIZE, length - n * BLOCK_SIZE);
				for (int i = 0; i < count; i++) {
					dst[dstOffset + n * BLOCK_SIZE + i] = (byte)(src[srcOffset + n * BLOCK_SIZE + i] ^ stream[i]);
				}
			}
		}
	}
}
