using UnityEngine;
using fenladex;

public class GridObjectMap : ObjectMap<GridObjectType, GameObject>
{
	protected override void Awake()
	{
		base.Awake();
		Dependencies.Set<GridObjectMap>(this);
	}
}
