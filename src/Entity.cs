/*
 * Gives every derived entity a string identity (EID), access to its properties by name through
 * reflection, and equality based on that identity. The parameterless constructor takes a freshly
 * generated code from the lazily created KidID and marks the object new. The string constructor
 * adopts an existing code and marks it not new. Equality, hashing and both operators all key on
 * EID, so two instances with the same non-null EID and related runtime types compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Script.Serialization;

namespace Kids.Entities
{
    /// <summary>
    /// 实体类(框架业务基础类)
    /// </summary>
    [Serializable]
    public abstract class Entity
    {
        #region [ 构造函数 ]

        /// <summary>
        /// 默认构造函数，初始化实例ID
        /// </summary>
        public Entity()
        {
            //初始化实体ID
            _eID = KidID.Value;
            // New instances get their identifier during construction, so EID is non-null from the
            // start unless it is later set to null.
            IsNew = true;
        }

        /// <summary>
        /// Used when the identifier already exists: no code is generated and IsNew stays false. A
        /// null argument leaves the entity transient for equality.
        /// </summary>
        public Entity(string eID)
        {
            _eID = eID;
            IsNew = false;
        }

        #endregion

        #region [ 基础属性 ]

        private string _eID;

        /// <summary>
        /// 实例ID
        /// </summary>
        [Key]
        public string EID
        {
            get { return _eID; }
            set { _eID = value; }
        }

        /// <summary>
        /// Excluded from mapping and script serialization; it only supplies the generated
        /// identifier and is created on first access.
        /// </summary>
        [NotMapped]
        [ScriptIgnore]
        public KidID KidID
        {
            get
            {
                if (_kidID == null)
                    _kidID = new KidID();
                return _kidID;
            }

        }
        private KidID _kidID;

        /// <summary>
        /// 是否是新的
        /// </summary>
        [NotMapped]
        public bool IsNew { get; private set; }

        protected virtual string PreID
        {
            get
            {
                return null;
            }
        }

        protected virtual int Index { get; set; }

        #endregion

        #region [ 数据获取、设置的通用方法 ]

        /// <summary>
        /// 实体类对象的类型
        /// </summary>
        protected Type TT
        {
            get
            {
                // Caches the runtime type, so the reflection helpers below see the derived class's
                // properties rather than only Entity's.
                if (_tt == null)
                    _tt = this.GetType();
                return _tt;
            }
        }
        private Type _tt;

        /// <summary>
        /// 获取实体类对象的指定属性的值
        /// </summary>
        /// <param name="fieldName">指定的属性名</param>
        /// <returns>属性具体值</returns>
        public object GetValueOfField(string fieldName)
        {
            // GetProperty returns null for an unknown or non-public name, so that case ends in a
            // NullReferenceException.
            return TT.GetProperty(fieldName).GetValue(this, null);
        }

        public virtual IEnumerable<string> GetListFields()
        {
            // Without binding flags only public properties are returned, inherited ones included:
            // EID, KidID and IsNew appear, while the protected PreID and Index do not.
            var props = GetType().GetProperties();
            var ls = new List<string>();
            foreach (var prop in props)
            {
                ls.Add(prop.Name);
            }
            return ls;
        }

        /// <summary>
        /// 为实体类对象的指定属性赋指定值
        /// </summary>
        /// <param name="field">要赋值的属性</param>
        /// <param name="valueOfField">值</param>
        public void SetValueForField(string field, object valueOfField)
        {
            // The value must be assignable to the property's type or SetValue throws; a get-only
            // property such as KidID cannot be set this way.
            TT.GetProperty(field).SetValue(this, valueOfField, null);
        }

        #endregion

        #region [ 实体确认是否相等方法 ]

        /// <summary>
        /// 重写了等于，其它等于不等于判断也要重写
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an Entity becomes null through the as cast and so compares
            // unequal.
            return Equals(obj as Entity);
        }

        /// <summary>
        /// 是否是临时实体,指示尚未建立标识的持久性无知对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool IsTransient(Entity obj)
        {
            // Transient means a non-null entity whose EID is null; such an entity equals only
            // itself by reference.
            return obj != null && Object.Equals(obj.EID, null);
        }

        /// <summary>
        /// 重写了等于，其它等于不等于判断也要重写
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual bool Equals(Entity other)
        {
            // This goes through the overloaded operator to Object.Equals, which returns false for
            // a null argument before calling back into Equals, so no recursion occurs.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!IsTransient(this) &&
                !IsTransient(other) &&
                Object.Equals(EID, other.EID))
            {
                // 如果实体类不一定是完全相同的实际类型, 那么直接相较类型的话会出问题  
                var otherType = other.TT;
                var thisType = TT;
                // Either direction of inheritance is accepted: a derived entity and an instance of
                // its base class that both have EID "A" are equal, but two unrelated entity types
                // sharing "A" are not.
                return (thisType.IsAssignableFrom(otherType) ||
                        otherType.IsAssignableFrom(thisType));
            }

            return false;
        }


        /// <summary>
        /// 获取哈希值
        /// </summary>
        public override int GetHashCode()
        {
            // Kept consistent with Equals: transient entities are equal only by reference, so they
            // use the reference-based hash, while others hash the EID string so that equal
            // entities hash alike.
            if (Object.Equals(EID, null))
                return base.GetHashCode();

            return EID.GetHashCode();
        }

        /// <summary>
        /// 等于操作符的重载
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(Entity x, Entity y)
        {
            // Object.Equals handles nulls first (both null gives true, one null gives false) and
            // otherwise dispatches to the virtual Equals override.
            return Object.Equals(x, y);
        }

        /// <summary>
        /// 不等于操作符的重载
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator !=(Entity x, Entity y)
        {
            return !(x == y);
        }
        #endregion
    }
}
