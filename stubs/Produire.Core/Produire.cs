// Stand-in for the host's library Produire.Core: the script engine can't be had. This file holds the
// script-visible marker, the attributes the plug-ins put on their members, and the engine's errors.
using System;

namespace Produire
{
    /// <summary>Every class that scripts can see implements this.</summary>
    public interface IProduireClass { }

    public enum PErrors { file_NotFound }

    public class ProduireException : Exception
    {
        public ProduireException(string message) : base(message) { }
    }

    public class ProduireInternalException : ProduireException
    {
        /// <summary>The message names the error and what it is about, such as the missing file.</summary>
        public ProduireInternalException(PErrors error, string name) : base(error + ": " + name) { }
    }

    public class 動詞 : Attribute { public 動詞(params string[] names) { } }
    public class 手順名 : Attribute { public 手順名(params string[] names) { } }
    public class 補語 : Attribute { public 補語(string word) { } }
    public class 助詞 : Attribute { public 助詞(string particle) { } }
    public class 自分序数詞 : Attribute { public 自分序数詞(string counter, string particle) { } }
    public class 序数詞 : Attribute { public 序数詞(string counter, string particle) { } }
    public class 省略 : Attribute { public 省略(object value) { } }
    public class 列挙体 : Attribute { public 列挙体(Type type) { } }
    public class を : Attribute { }
    public class へ : Attribute { }
    public class で : Attribute { }
    public class から : Attribute { }
    public class として : Attribute { }
    public class 既定 : Attribute { }
    public class 自分で : Attribute { }
    public class 自分へ : Attribute { }
    public class 自分から : Attribute { }
    public class 自分を : Attribute { }
    public class 自分が : Attribute { }
}
