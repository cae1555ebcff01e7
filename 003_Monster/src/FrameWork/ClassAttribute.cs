namespace FrameWork
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// 枚举定义属性扩展
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumDescription : Attribute
    {
        /// <summary>
        /// Marks an enum with display text that Description returns for its values.
        /// </summary>
        public EnumDescription(string displayStr)
        {
            this.Description = displayStr;
        }

        public string Description
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// 枚举定义属性扩展扩展
    /// </summary>
    public static class EnumExtentions
    {
        /// <summary>
        /// 枚举扩展
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string Description(this Enum t)
        {
            // A value that is not a named member gives a null name, and GetField then fails, so
            // combined flags or cast numbers cannot be used here.
            Type type = t.GetType();
            string ename = Enum.GetName(type, t);
            object[] iEnum = type.GetField(ename).GetCustomAttributes(false);
            EnumDescription customAttribute = iEnum.FirstOrDefault(p => p.GetType().Equals(typeof(EnumDescription))) as EnumDescription;
            // With no EnumDescription on the member the member name itself is returned.
            return customAttribute == null ? ename : customAttribute.Description;
        }


    }
}
