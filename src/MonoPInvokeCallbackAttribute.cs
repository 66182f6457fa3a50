/*
 * An empty attribute that takes a Type and keeps nothing; Mono and IL2CPP recognize it by its name
 * on native callbacks.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
