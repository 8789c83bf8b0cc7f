/*
 * Decrypts a .cpt course file: Decrypt streams the whole source file through a Rijndael decryptor
 * into the target, which it creates or overwrites.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace mideVio.Library
{
    /// <summary>
    /// 课程文件(.cpt)解密
    /// </summary>
    public sealed class EncryptFile
    {
        /// <summary>
        /// Each is 16 ASCII bytes, giving a 128-bit key and IV for Rijndael's default CBC mode and
        /// PKCS7 padding.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("mideVio.Chapter!");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("mideVio.Vector!!");
        private string source;
        private string target;

        public EncryptFile(string source, string target)
        {
            this.source = source;
            this.target = target;
        }

        /// <summary>
        /// 解密source，写入target
        /// </summary>
        public void Decrypt()
        {
            using (Rijndael rijndael = Rijndael.Create())
            using (FileStream input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream output = new FileStream(target, FileMode.Create))
            using (CryptoStream stream = new CryptoStream(output, rijndael.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
            {
                // The CryptoStream is disposed first, as the using order makes it, and that writes
                // the last block; padding errors from a wrong key or a cut-short file surface
                // there.
                input.CopyTo(stream);
            }
        }
    }
}
