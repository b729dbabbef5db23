// Stand-in for the GAF animation runtime's custom resource hooks: the two creator slots that
// GAFCustomDelegateCreator.Init fills, and the textures resource type that they hand back.
using System;

namespace GAFInternal.Assets
{
    public class GAFTexturesResourceInternal
    {
    }
}

namespace GAFInternal.Core
{
    using GAFInternal.Assets;

    public static class GAFCustomResourceDelegate
    {
        /// <summary>Turns a target object and a method name into a loader.</summary>
        public static Func<object, string, Func<string, GAFTexturesResourceInternal>> DelegateCreator;

        /// <summary>Turns a type name and a static method name into a loader.</summary>
        public static Func<string, string, Func<string, GAFTexturesResourceInternal>> StaticDelegateCreator;
    }
}
