// Stand-in for ImpromptuInterface (not served): ActLike<T>() makes an object look like interface T.
// Property reads and writes go to the object's members of the same name (a JObject's properties,
// converted to the property type, or another object's public properties); the proxy is made by
// Castle.Core DynamicProxy. Only what the callers use (039 FakePay, 057 settings) is here.
using System;
using System.Reflection;
using Castle.DynamicProxy;
using Newtonsoft.Json.Linq;

namespace ImpromptuInterface
{
    public static class Impromptu
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public static TInterface ActLike<TInterface>(this object originalDynamic, params Type[] otherInterfaces)
            where TInterface : class
        {
            return (TInterface)Generator.CreateInterfaceProxyWithoutTarget(
                typeof(TInterface), otherInterfaces, new MemberForwarder(originalDynamic));
        }

        private class MemberForwarder : IInterceptor
        {
            private readonly object _target;

            public MemberForwarder(object target)
            {
                _target = target;
            }

            public void Intercept(IInvocation invocation)
            {
                var method = invocation.Method;
                if (!method.IsSpecialName || !(method.Name.StartsWith("get_") || method.Name.StartsWith("set_")))
                {
                    throw new NotSupportedException(method.Name);
                }

                var name = method.Name.Substring(4);
                var isGet = method.Name.StartsWith("get_");
                if (_target is JObject json)
                {
                    if (isGet)
                    {
                        var token = json[name];
                        invocation.ReturnValue = token == null || token.Type == JTokenType.Null
                            ? (method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null)
                            : token.ToObject(method.ReturnType);
                    }
                    else
                    {
                        json[name] = invocation.Arguments[0] == null ? JValue.CreateNull() : JToken.FromObject(invocation.Arguments[0]);
                    }
                    return;
                }

                var property = _target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                    ?? throw new MissingMemberException(_target.GetType().Name, name);
                if (isGet)
                {
                    invocation.ReturnValue = property.GetValue(_target);
                }
                else
                {
                    property.SetValue(_target, invocation.Arguments[0]);
                }
            }
        }
    }
}
