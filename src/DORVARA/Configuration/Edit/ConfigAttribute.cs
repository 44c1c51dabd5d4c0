/*
 * Attribute for fields, properties and methods that can carry a method name; the no-argument
 * constructor leaves MethodName null.
 */
using System;

namespace DORVARA.Configuration.Edit
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property
                    |AttributeTargets.Method)]
    public class ConfigAttribute : Attribute
    {
        public ConfigAttribute()
        {
            
        }

        public ConfigAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; set;}
    }
}
