/*
 * Handles saving in two ways: thin wrappers over PlayerPrefs, and writing or reading one object as
 * a BinaryFormatter file under Application.persistentDataPath. Each save or clear sends a
 * SaveStarted and a SaveComplete broadcast that need no listener, and SaveIcon listens to these.
 * Loading sends no broadcast, and the Set wrappers neither broadcast nor call Save.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveManager 
{

	public static void LoadCustomPrefs( ref Dictionary<string, string> dict )
	{
	}

	public static void Save()
	{
		Messenger.Broadcast( "SaveStarted", MessengerMode.DONT_REQUIRE_LISTENER  );
		// PlayerPrefs.Save writes the pending Set calls to disk.
		PlayerPrefs.Save();
		Messenger.Broadcast( "SaveComplete", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	//player prefs
	#region Prefs
	public static bool HasKey( string key )
	{
		return PlayerPrefs.HasKey( key );
	}

	public static void SetInt( string key, int val )
	{
		PlayerPrefs.SetInt( key, val );
	}

	public static void SetString( string key, string val )
	{
		PlayerPrefs.SetString( key, val );
	}

	public static int GetInt( string key )
	{
		// Returns 0 for a missing key, so callers that need a different default check HasKey
		// first, as SliderMenuOption does.
		return PlayerPrefs.GetInt( key );
	}

	public static string GetString( string key )
	{
		return PlayerPrefs.GetString( key );
	}

	#endregion
	//binary file saving

	public static void SaveObject<T>( ref T object_to_save, string file_name )
	{
		// A null object returns with no broadcast and no file change.
		if ( object_to_save == null )
			return;

		Messenger.Broadcast( "SaveStarted", MessengerMode.DONT_REQUIRE_LISTENER );

		// FileMode.Create replaces any existing file with the same name.
		using ( FileStream file_stream = new FileStream( Application.persistentDataPath + "/" + file_name, FileMode.Create, FileAccess.Write ) )
		{
			BinaryFormatter bin = new BinaryFormatter();

			bin.Serialize( file_stream, object_to_save );

			Debug.Log( "<color=yellow>SAVE SIZE: " + file_stream.Length + "</color>" );

			file_stream.Close();
		}

		Messenger.Broadcast( "SaveComplete", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// Returns false only when the file does not exist. An existing empty file returns true and
	/// leaves object_to_load unchanged, which is what ClearFile leaves behind. Deserialization
	/// errors are not caught and reach the caller.
	/// </summary>
	public static bool LoadObject<T>( ref T object_to_load, string file_name )
	{
		file_name = Application.persistentDataPath + "/" + file_name;

		if ( File.Exists( file_name ) )
		{
			using ( FileStream file_stream = new FileStream( file_name, FileMode.Open) )
			{
				Debug.Log( "<color=yellow>LOAD SIZE: " + file_stream.Length + "</color>" );

				if ( file_stream.Length > 0 )
				{
					BinaryFormatter bin = new BinaryFormatter();
					// The binder is built for T, so types from T's assembly are accepted.
					bin.Binder = new SaveBinder( typeof(T) );
					
					object_to_load = (T)bin.Deserialize( file_stream );
				
					file_stream.Close();
				}
			}
		}
		else
		{
			return false;
		}

		return true;
	}

	public static void ClearPrefs()
	{
		Messenger.Broadcast( "SaveStarted", MessengerMode.DONT_REQUIRE_LISTENER );

		PlayerPrefs.DeleteAll();

		Messenger.Broadcast( "SaveComplete", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	public static void ClearFile( string file_name )
	{
		Messenger.Broadcast( "SaveStarted", MessengerMode.DONT_REQUIRE_LISTENER );


		// The file is truncated to zero length rather than deleted, so a later LoadObject finds
		// it, skips it and still returns true.
		if ( File.Exists( Application.persistentDataPath + "/" + file_name ) )
		{
			FileStream file_stream = File.Open( Application.persistentDataPath + "/" + file_name, FileMode.Open );
			file_stream.SetLength( 0 );
			file_stream.Close();
		}

		Messenger.Broadcast( "SaveComplete", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	/// <summary>
	/// Lets a save file name only the game's own types, primitives, strings, arrays and generic
	/// collections of those, so a replaced file cannot make the formatter build anything else.
	/// </summary>
	private class SaveBinder : SerializationBinder
	{
		private readonly Type m_SavedType;

		public SaveBinder( Type saved_type )
		{
			m_SavedType = saved_type;
		}

		public override Type BindToType( string assemblyName, string typeName )
		{
			// The type is resolved from its assembly-qualified name. If it cannot be resolved, the
			// result is null and loading stops with the exception.
			Type type = Type.GetType( typeName + ", " + assemblyName );
			if ( type == null || !IsAllowed( type ) )
				throw new SerializationException( "Save file names a type that is not saved: " + typeName );
			return type;
		}

		private bool IsAllowed( Type type )
		{
			// Arrays are judged by their element type, recursively, so for example int[][] is
			// allowed.
			if ( type.IsArray )
				return IsAllowed( type.GetElementType() );
			if ( type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Assembly == m_SavedType.Assembly )
				return true;
			// For example, List<int> passes, and so does a Dictionary whose key is string and
			// whose value is a type from the saved assembly. List<object> fails, because object is
			// neither primitive nor from that assembly.
			return type.IsGenericType && type.Namespace == "System.Collections.Generic" && type.GetGenericArguments().All( IsAllowed );
		}
	}

}
