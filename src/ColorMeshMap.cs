/*
 * Maps ColorType to Mesh and registers with Dependencies after the base Awake.
 */
using UnityEngine;
using fenladex;

public class ColorMeshMap : ObjectMap<ColorType, Mesh>
{
	protected override void Awake()
	{
		base.Awake();
		Dependencies.Set<ColorMeshMap>(this);
	}
}
