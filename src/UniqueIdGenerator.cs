using System.Security.Cryptography;

namespace Kids.Entities
{
    /// <summary>
    /// Base32唯一码生成器
    /// </summary>
    public sealed class UniqueIdGenerator
    {
        #region Construct

        private UniqueIdGenerator()
        { }

        /// <summary>
        /// 获取共享实例
        /// </summary>
        /// <returns></returns>
        public static UniqueIdGenerator GetInstance()
        {
            return _instance;
        }

        #endregion

        #region Perp
        private static readonly UniqueIdGenerator _instance = new UniqueIdGenerator();

        // RFC 4648 base32 alphabet.
        private const string _alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        private readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();

        #endregion

        #region 核心方法
        /// <summary>
        /// 生成指定长度的Base32唯一码
        /// </summary>
        /// <param name="length">字符数</param>
        /// <returns></returns>
        public string GetBase32UniqueId(int length)
        {
            var bytes = new byte[length];
            _random.GetBytes(bytes);
            var chars = new char[length];
            // 256 is a multiple of 32, so each random byte maps to one character without bias.
            for (int i = 0; i < length; i++)
                chars[i] = _alphabet[bytes[i] % _alphabet.Length];
            return new string(chars);
        }
        #endregion
    }
}
