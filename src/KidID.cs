/*
 * Produces the string identifiers used for entities. An instance builds a three-segment code the
 * first time Value is read and keeps it. The static helpers return shorter standalone codes
 * straight from UniqueIdGenerator.
 */
using System;

namespace Kids.Entities
{
    /// <summary>
    /// 默认Kid编码生成策略类
    /// </summary>    
    [Serializable]
    public sealed class KidID
    {
        #region Construct

        public KidID()
        { }

        /// <summary>
        /// Value returns a supplied id unchanged; a null or empty id is replaced by a generated
        /// code on first read.
        /// </summary>
        public KidID(string id)
        {
            _guidValue = id;
        }

        #endregion

        #region Perp
        private string _guidValue;

        #endregion

        #region 核心属性
        public string Value
        {
            get
            {
                // The code is generated only once per instance, so repeated reads return the same
                // value: three segments, each requested with length 8, joined by hyphens.
                if (string.IsNullOrEmpty(_guidValue))
                {
                    _guidValue = string.Format("{0}-{1}-{2}",
                        UniqueIdGenerator.GetInstance().GetBase32UniqueId(8),
                        UniqueIdGenerator.GetInstance().GetBase32UniqueId(8),
                        UniqueIdGenerator.GetInstance().GetBase32UniqueId(8));
                }
                return this._guidValue;
            }

        }

        /// <summary>
        /// 临时的需要四位唯一码
        /// </summary>
        /// <returns></returns>
        public static string GeneratorCode4()
        {
            return UniqueIdGenerator.GetInstance().GetBase32UniqueId(4);
        }

        /// <summary>
        /// Every call makes a new code and nothing is cached, unlike Value.
        /// </summary>
        public static string GeneratorCode6()
        {
            return UniqueIdGenerator.GetInstance().GetBase32UniqueId(6);
        }
        #endregion
    }
}
