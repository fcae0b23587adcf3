/*
 * Per-member metadata for JSON mapping, and a factory returning IJsonWrapper.
 */
using System;
using System.Reflection;

internal struct PropertyMetadata
{
    public MemberInfo Info;
    public bool IsField;
    public Type Type;
}

public delegate IJsonWrapper WrapperFactory();
