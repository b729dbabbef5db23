/*
 * Hands GAFCustomResourceDelegate two reflection-based factories that build a Func<string,
 * GAFTexturesResourceInternal> from a method name, bound either to an object instance or to a
 * static method of a named type.
 */
using System;
using System.Reflection;
using GAFInternal.Assets;
using GAFInternal.Core;
using UnityEngine;

namespace GAF.Core
{
	public static class GAFCustomDelegateCreator
	{
		public static void Init()
		{
			GAFCustomResourceDelegate.DelegateCreator = Creator;
            GAFCustomResourceDelegate.StaticDelegateCreator = StaticCreator;

        }

		private static Func<string, GAFTexturesResourceInternal> Creator(object _Target, string _Method)
		{
            // Looks up a public method by name on the target's runtime type and binds it to that
            // instance.
            var caller = Delegate.CreateDelegate(typeof(Func<string, GAFTexturesResourceInternal>), _Target, _Target.GetType().GetMethod(_Method)) as Func<string, GAFTexturesResourceInternal>;

            return caller;
		}

	    private static Func<string, GAFTexturesResourceInternal> StaticCreator(string _TargetTypeString, string _Method)
	    {
	        var type = Type.GetType(_TargetTypeString);
	        // A null target binds the looked-up method as static.
	        var caller = Delegate.CreateDelegate(typeof (Func<string, GAFTexturesResourceInternal>), null, type.GetMethod(_Method)) as Func
	            <string, GAFTexturesResourceInternal>;

            return caller;
        }
	}
}
