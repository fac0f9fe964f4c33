// Stand-in for the X# runtime's smaller types that the report library (009-011) uses: the code
// block base class and its converted forms (CodeBlock2/3, LambdaCodeblock and their delegates),
// the Win32 BOOL, the attributes the converter writes (VoStruct, ActualType, DefaultParameterValue,
// CompilerVersion: plain marks, their values are not kept), WrappedException and the usual-type
// numbers. Written from the callers; not the X# runtime itself.
using System;

namespace XSharp
{
    /// <summary>A code block as the runtime hands it around.</summary>
    public interface ICodeblock
    {
        __Usual Eval(params __Usual[] args);
    }

    /// <summary>The code block base class: subclasses give Eval.</summary>
    public abstract class Codeblock : ICodeblock
    {
        /// <summary>pCount: the block's parameter count, as the library's own blocks pass it; nothing reads it.</summary>
        protected Codeblock(int pCount) { }

        public abstract __Usual Eval(params __Usual[] args);

        public static implicit operator __Usual(Codeblock c) => new __Usual(c);
    }

    /// <summary>A code block of one parameter, from a converted {|x| ...}.</summary>
    public class CodeBlock2 : CodeBlock
    {
        public CodeBlock2(Delegate body, string source) : base(body, source) { }
        public CodeBlock2(Func<__Usual, __Usual> body, string source) : base(body, source) { }
    }

    /// <summary>A code block of two parameters, from a converted {|x,y| ...}.</summary>
    public class CodeBlock3 : CodeBlock
    {
        public CodeBlock3(Delegate body, string source) : base(body, source) { }
    }

    /// <summary>A code block over a delegate of any arity, as the converter writes it.</summary>
    public class LambdaCodeblock : CodeBlock
    {
        public LambdaCodeblock(Delegate body, string source) : base(body, source) { }
    }

    public delegate TResult ResultFunction<TResult>();
    public delegate TResult UnaryFunction<T, TResult>(T arg);
    public delegate TResult BinaryFunction<T1, T2, TResult>(T1 arg1, T2 arg2);
    public delegate TResult TernaryFunction<T1, T2, T3, TResult>(T1 arg1, T2 arg2, T3 arg3);

    /// <summary>The Win32 BOOL in a VO structure: four bytes, non-zero is true.</summary>
    [Serializable]
    public struct __WinBool
    {
        private readonly int _value;
        public __WinBool(bool value) { _value = value ? 1 : 0; }
        public static implicit operator bool(__WinBool b) => b._value != 0;
        public static implicit operator __WinBool(bool b) => new __WinBool(b);
        public static bool operator ==(__WinBool b, int n) => b._value == n;
        public static bool operator !=(__WinBool b, int n) => b._value != n;
        public override bool Equals(object obj) => obj is __WinBool b && b._value == _value;
        public override int GetHashCode() => _value;
        public override string ToString() => _value != 0 ? ".T." : ".F.";
    }

    /// <summary>The type numbers UsualType gives (VO's).</summary>
    public enum __UsualType : uint
    {
        Void = 0,
        Long = 1,
        Date = 2,
        Float = 3,
        Array = 5,
        Object = 6,
        String = 7,
        Logic = 8,
        Codeblock = 9,
        Symbol = 10,
        Real8 = 16,
        Psz = 17,
        Ptr = 18,
        Int64 = 22,
    }

    /// <summary>Marks an assembly built by the X# compiler: its module holds RunInitProcs.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class CompilerVersionAttribute : Attribute { }
}

namespace XSharp.Internal
{
    /// <summary>Size and alignment of a converted VO structure.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class VoStructAttribute : Attribute
    {
        public VoStructAttribute(int size, int largestMember) { }
    }

    /// <summary>The VO type a parameter had (PSZ passed as a pointer).</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue)]
    public sealed class ActualTypeAttribute : Attribute
    {
        public ActualTypeAttribute(Type value) { }
    }

    /// <summary>A VO default parameter value; kind 0 is a plain value.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class DefaultParameterValueAttribute : Attribute
    {
        public DefaultParameterValueAttribute(object value, int flag) { }
    }

    /// <summary>A value thrown as an exception (VO's BREAK of a non-exception value).</summary>
    public class WrappedException : Exception
    {
        public object Value { get; }
        public WrappedException(object value) : base(value is Exception e ? e.Message : "Break: " + RT.Functions.AsStringValue(value), value as Exception)
        {
            Value = value;
        }
    }
}

namespace XSharp.RDD.Enums
{
    /// <summary>The namespace of the RDD's enums; the report library names it only in using directives.</summary>
    internal static class NamespaceMarker { }
}
