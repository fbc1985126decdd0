// Stand-in for the BlowFishCS library (BlowFishCS.BlowFish): Blowfish in CTR mode over text, as the
// preferences file is written and read. The cipher's starting tables are the hex digits of pi, worked out here.
using System;
using System.Security.Cryptography;
using System.Text;

namespace BlowFishCS
{
    /// <summary>
    /// Enciphers with Blowfish, whose starting tables are computed once from pi's fraction, keyed
    /// from the text's UTF-8 bytes, and used in counter mode: Encrypt_CTR writes a random 8-byte
    /// counter start and then the XORed bytes as lowercase hex, and Decrypt_CTR reads the first 8
    /// bytes back as that start to rebuild the same key stream.
    /// </summary>
    public class BlowFish
    {
        static readonly uint[] piWords_g = piFraction(18 + 4 * 256);

        readonly uint[] p = new uint[18];
        readonly uint[][] s = new uint[4][];

        /// <summary>The key is the text's UTF-8 bytes (Blowfish takes 4 to 56 of them).</summary>
        public BlowFish(string text)
        {
            byte[] key = Encoding.UTF8.GetBytes(text);
            Array.Copy(piWords_g, p, 18);
            for (int i = 0; i < 4; i++)
            {
                s[i] = new uint[256];
                Array.Copy(piWords_g, 18 + 256 * i, s[i], 0, 256);
            }
            int k = 0;
            for (int i = 0; i < 18; i++)
            {
                uint w = 0;
                for (int j = 0; j < 4; j++) { w = (w << 8) | key[k++ % key.Length]; }
                p[i] ^= w;
            }
            uint l = 0, r = 0;
            for (int i = 0; i < 18; i += 2) { encipher(ref l, ref r); p[i] = l; p[i + 1] = r; }
            foreach (var box in s)
            {
                for (int i = 0; i < 256; i += 2) { encipher(ref l, ref r); box[i] = l; box[i + 1] = r; }
            }
        }

        uint f(uint x)
        {
            return ((s[0][x >> 24] + s[1][(x >> 16) & 0xff]) ^ s[2][(x >> 8) & 0xff]) + s[3][x & 0xff];
        }

        void encipher(ref uint l, ref uint r)
        {
            for (int i = 0; i < 16; i += 2)
            {
                l ^= p[i]; r ^= f(l);
                r ^= p[i + 1]; l ^= f(r);
            }
            uint t = l ^ p[16];
            l = r ^ p[17];
            r = t;
        }

        /// <summary>One 8-byte block, big-endian halves.</summary>
        byte[] EncryptBlock(byte[] block)
        {
            uint l = (uint)(block[0] << 24 | block[1] << 16 | block[2] << 8 | block[3]);
            uint r = (uint)(block[4] << 24 | block[5] << 16 | block[6] << 8 | block[7]);
            encipher(ref l, ref r);
            return new[] { (byte)(l >> 24), (byte)(l >> 16), (byte)(l >> 8), (byte)l, (byte)(r >> 24), (byte)(r >> 16), (byte)(r >> 8), (byte)r };
        }

        /// <summary>Hex text of an 8-byte random counter start followed by the UTF-8 text XORed with the key stream.</summary>
        public string Encrypt_CTR(string text)
        {
            var nonce = new byte[8];
            new RNGCryptoServiceProvider().GetBytes(nonce);
            byte[] data = ctr(nonce, Encoding.UTF8.GetBytes(text));
            var sb = new StringBuilder();
            foreach (var b in nonce) { sb.Append(b.ToString("x2")); }
            foreach (var b in data) { sb.Append(b.ToString("x2")); }
            return sb.ToString();
        }

        public string Decrypt_CTR(string hex)
        {
            var all = new byte[hex.Length / 2];
            for (int i = 0; i < all.Length; i++) { all[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16); }
            var nonce = new byte[8];
            Array.Copy(all, nonce, 8);
            var data = new byte[all.Length - 8];
            Array.Copy(all, 8, data, 0, data.Length);
            return Encoding.UTF8.GetString(ctr(nonce, data));
        }

        byte[] ctr(byte[] nonce, byte[] data)
        {
            var counter = (byte[])nonce.Clone();
            var outp = new byte[data.Length];
            for (int i = 0; i < data.Length; i += 8)
            {
                byte[] stream = EncryptBlock(counter);
                for (int j = 0; j < 8 && i + j < data.Length; j++) { outp[i + j] = (byte)(data[i + j] ^ stream[j]); }
                for (int j = 7; j >= 0 && ++counter[j] == 0; j--) { }
            }
            return outp;
        }

        /// <summary>The first n 32-bit words of pi's fraction, from pi = 16 atan(1/5) - 4 atan(1/239) in fixed point.</summary>
        static uint[] piFraction(int n)
        {
            int len = n + 3;
            var pi = new uint[len];
            addAtanInv(pi, 5, 16);
            var t = new uint[len];
            addAtanInv(t, 239, 4);
            ulong borrow = 0;
            for (int i = len - 1; i >= 0; i--)
            {
                ulong d = (ulong)pi[i] - t[i] - borrow;
                pi[i] = (uint)d;
                borrow = (d >> 63);
            }
            var ret = new uint[n];
            Array.Copy(pi, 1, ret, 0, n);
            return ret;
        }

        /// <summary>acc = mult * atan(1/x), word 0 holding the whole part.</summary>
        static void addAtanInv(uint[] acc, uint x, uint mult)
        {
            var power = new uint[acc.Length];
            var term = new uint[acc.Length];
            power[0] = mult;
            divide(power, x, 0);
            Array.Copy(power, acc, acc.Length);
            int start = 0;
            for (uint k = 1; ; k++)
            {
                divide(power, x * x, start);
                while (start < power.Length && power[start] == 0) { start++; }
                if (start == power.Length) { break; }
                Array.Copy(power, term, term.Length);
                divide(term, 2 * k + 1, start);
                ulong carry = 0;
                for (int i = acc.Length - 1; i >= start; i--)
                {
                    ulong v = (k & 1) == 1 ? (ulong)acc[i] - term[i] - carry : (ulong)acc[i] + term[i] + carry;
                    acc[i] = (uint)v;
                    carry = (k & 1) == 1 ? (v >> 63) : (v >> 32);
                }
                for (int i = start - 1; carry != 0 && i >= 0; i--)
                {
                    ulong v = (k & 1) == 1 ? (ulong)acc[i] - carry : (ulong)acc[i] + carry;
                    acc[i] = (uint)v;
                    carry = (k & 1) == 1 ? (v >> 63) : (v >> 32);
                }
            }
        }

        static void divide(uint[] num, uint d, int start)
        {
            ulong rem = 0;
            for (int i = start; i < num.Length; i++)
            {
                ulong cur = (rem << 32) | num[i];
                num[i] = (uint)(cur / d);
                rem = cur % d;
            }
        }
    }
}
