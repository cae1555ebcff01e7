/*
 * Computes MD5, SHA1 and CRC32 digests of files, UTF-8 strings or byte arrays and returns them as
 * lowercase hex text. Each public method creates a fresh hasher and passes it to computeHash.
 * computeHash reads from a file when a path is given and from the byte array otherwise. A path
 * that does not exist yields null rather than an exception.
 */
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace FrameWork
{
    public class HashHelper
    {
        public static string computeFileMD5(string fileName)
        {
            var hasher = MD5.Create();
            return computeHash(hasher, fileName);
        }

        public static string computeMD5(byte[] bytes)
        {
            var hasher = MD5.Create();
            return computeHash(hasher, null, bytes);
        }

        public static string computeMD5(string content)
        {
            var hasher = MD5.Create();
            // Strings are encoded as UTF-8 before hashing, so non-ASCII characters add several
            // bytes each; for example, "é" contributes two bytes.
            return computeHash(hasher, null, getBytes(content));
        }

        public static string computeFileCRC32(string fileName)
        {
            var hasher = new Crc32();
            return computeHash(hasher, fileName);
        }

        public static string computeCRC32(string content)
        {
            var hasher = new Crc32();
            return computeHash(hasher, null, getBytes(content));
        }

        public static string computeFileSHA1(string fileName)
        {
            var hasher = SHA1.Create();
            return computeHash(hasher, fileName);
        }

        public static string computeSHA1(string content)
        {
            var hasher = SHA1.Create();
            return computeHash(hasher, null, getBytes(content));
        }

        private static FileStream getSteam(string fileName)
        {
            // Returns null instead of throwing when the file is missing, and computeHash treats
            // that null as the signal to return null itself. The stream is opened read-only.
            if (File.Exists(fileName)) return new FileStream(fileName, FileMode.Open, FileAccess.Read);
            return null;
        }

        private static byte[] getBytes(string content)
        {
            return Encoding.UTF8.GetBytes(content);
        }

        /// <summary>
        /// 计算哈希值
        /// </summary>
        /// <param name="algorithm">hash算法</param>
        /// <param name="fileName">文件路径</param>
        /// <param name="fileContent">文件路径为空时使用的内容</param>
        /// <returns>小写十六进制字符串；文件不存在时返回null</returns>
        private static string computeHash(HashAlgorithm algorithm, string fileName, byte[] fileContent = null)
        {
            byte[] hash;
            // A non-null fileName selects the file path even if fileContent is also given, which
            // is why the byte and string overloads pass null for the name.
            if (fileName != null)
            {
                var fileStream = getSteam(fileName);
                if (fileStream == null)
                {
                    return null;
                }

                hash = algorithm.ComputeHash(fileStream);
                fileStream.Close();
            }
            else
            {
                hash = algorithm.ComputeHash(fileContent);
            }

            // Clear releases the hasher's resources. Each hasher is created for a single call and
            // is not used again afterwards.
            algorithm.Clear();

            var sb = new StringBuilder();

            // Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32 characters
            // and the 20-byte SHA1 gives 40; for example, byte 10 becomes "0a".
            for (int i = 0; i < hash.Length; i++)
                sb.Append(hash[i].ToString("x2"));
            var computeMd5 = sb.ToString();
            return computeMd5;
        }
    }
}
