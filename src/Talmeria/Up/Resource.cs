/*
 * Singleton wrapper over Resources loading that can also return named clones. It also keeps a list
 * of shader replacement pairs that callers add to and clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Talmeria.Up {
public class Resource : Singleton<Resource>
{
	private class ShaderChangeInfo
	{
		public string fromShaderName;
		public Shader toShader;

		public ShaderChangeInfo( string f, Shader t )
		{
			fromShaderName = f;
			toShader = t;
		}
	}

	/// <summary>
	/// Pairs are kept in insertion order, and duplicates are allowed.
	/// </summary>
	private List<ShaderChangeInfo> sci = new List<ShaderChangeInfo>();

	public UnityEngine.Object LoadInstance( string path )
	{
		UnityEngine.Object o = Load( path );
		if( null != o ) {
			UnityEngine.Object inst = UnityEngine.Object.Instantiate( o );
			// Instantiate gives clones a "(Clone)" suffix, so the asset's name is copied back.
			inst.name = o.name;
			return inst;
		}
		// A path that loads nothing yields null rather than an exception.
		return null;
	}

	public T LoadInstance<T>( string path ) where T : UnityEngine.Object
	{
		// The cast gives null both when the asset is missing and when it is not a T.
		return LoadInstance( path ) as T;
	}

	public T Load<T>( string path ) where T : UnityEngine.Object
	{
		return Resources.Load( path ) as T;
	}

	public UnityEngine.Object Load( string path )
	{
		return Resources.Load( path );
	}

	public UnityEngine.Object[] LoadAll( string path )
	{
		return Resources.LoadAll( path );
	}

	public void ClearShaderChanger()
	{
		sci.Clear();
	}

	public void AddShaderChanger( string fromShaderName, Shader toShader )
	{
		ShaderChangeInfo info = new ShaderChangeInfo( fromShaderName, toShader );
		sci.Add( info );
	}

	public void ChangeShader( UnityEngine.Object o )
	{
	}
}
} // namespace Talmeria.Up
