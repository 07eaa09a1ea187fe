/*
 * Empty marker attributes built on Unity's PropertyAttribute through one abstract base; they carry
 * no data.
 */
using UnityEngine;

namespace  Obrenex.Unity.EditorHelper 
{
	public abstract class ReadOnlyPropertyAttribute : PropertyAttribute 
	{
	}

	public class ReadOnlyValueAtribute : ReadOnlyPropertyAttribute 
	{
	}

	public class ReadOnlyObjectAttribute : ReadOnlyPropertyAttribute 
	{
	}

	public class ReadOnlyVector3Attribute : ReadOnlyPropertyAttribute 
	{
	}
}
