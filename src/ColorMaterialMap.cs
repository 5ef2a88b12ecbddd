/*
 * Maps ColorType to Material and registers with Dependencies after the base Awake.
 */
using UnityEngine;
using fenladex;

public class ColorMaterialMap : ObjectMap<ColorType, Material>
{
	protected override void Awake()
	{
		base.Awake();
		Dependencies.Set<ColorMaterialMap>(this);
	}
}
