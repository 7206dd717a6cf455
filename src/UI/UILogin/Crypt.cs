/*
 * Scrambles byte arrays reversibly using one random key byte, and wraps this for strings. EnCrypt
 * appends a nonzero random key and runs three rounds of reversing followed by a running XOR seeded
 * with the key. Decrypt reads the key from the last byte and undoes the rounds in reverse order.
 * The string helpers convert with Encoding.Default and carry the result as Base64.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Game
{
    public class Crypt
    {
        RandomNumberGenerator rd;

        public Crypt()
        {
            rd = RandomNumberGenerator.Create();
        }

        public byte[] EnCrypt(byte[] input)
        {
            if (input == null)
                return null;

            byte[] output = new byte[input.Length + 1];

            Buffer.BlockCopy(input, 0, output, 0, input.Length);
            byte[] keyByte = new byte[1];
            do
            {
                rd.GetBytes(keyByte);
            } while (keyByte[0] == 0);
            byte k = keyByte[0];
            // The rounds reverse the whole payload, then its first half, then the whole again, and
            // each byte then becomes the key XOR every byte up to it. For payload [1,2] with key
            // 5, round 0 reverses to [2,1] and chains to [7,6].
            for (int r = 0; r < 3; ++r)
            {
                if (r % 2 == 0)
                    Array.Reverse(output, 0, output.Length - 1);
                else
                    Array.Reverse(output, 0, (output.Length - 1) / 2);
                byte u = k;
                for (int i = 0; i < output.Length - 1; ++i)
                {
                    u ^= output[i];
                    output[i] = u;
                }
            }
            output[output.Length - 1] = k;
            return output;
        }

        public byte[] Decrypt(byte[] input)
        {
            // Needs the key plus at least one byte, so the 1-byte output that EnCrypt makes from
            // an empty array decrypts to null.
            if (input == null || input.Length < 2)
                return null;

            byte k = input[input.Length - 1];
            byte[] output = new byte[input.Length - 1];
            Buffer.BlockCopy(input, 0, output, 0, input.Length - 1);
            for (int r = 0; r < 3; ++r)
            {
                // XORing each byte with its predecessor from the end backwards, then the first
                // byte with the key, undoes the chain. For example, [7,6] with key 5 becomes [7,1]
                // and then [2,1].
                for (int i = output.Length - 1; i > 0; --i)
                {
                    output[i] ^= output[i - 1];
                }
                output[0] ^= k;
                if (r % 2 == 0)
                    Array.Reverse(output);
                else
                    Array.Reverse(output, 0, output.Length / 2);
            }
            return output;
        }

        public string EncryptLocalString(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            // Encoding.Default depends on the runtime and platform, so text should be decrypted
            // where it was encrypted.
            byte[] bytes = Encoding.Default.GetBytes(str);
            bytes = EnCrypt(bytes);
            return System.Convert.ToBase64String(bytes);
        }

        public string DecryptLocalString(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            byte[] bytes = Convert.FromBase64String(str);
            bytes = Decrypt(bytes);
            if (bytes == null)
            {
                return string.Empty;
            }
            return Encoding.Default.GetString(bytes);
        }
    }
}
