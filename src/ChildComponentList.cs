/*
 * Presents the ComponentType components under a GameObject as a collection, built lazily and kept
 * in name order. The Components property searches the hierarchy, sorts the result with
 * NaturalSortComparer and caches it. Changing GameObject or FindImmediateChildrenOnly drops that
 * cache, and so do SetNeedsRefresh and every mutating call, so the next read searches again. Add
 * reparents an object under the GameObject, while Remove and Clear destroy the owning GameObjects
 * rather than just dropping them from the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class ChildComponentList<ComponentType> : IEnumerable, IEnumerable<ComponentType>, ICollection<ComponentType>
    where ComponentType : Component
{
	private GameObject gameObject;
	private bool findImmediateChildrenOnly;
	private List<ComponentType> components;
	public ChildComponentList(GameObject gameObject, bool findImmediateChildrenOnly = false)
	{
		GameObject = gameObject;
		FindImmediateChildrenOnly = findImmediateChildrenOnly;
	}
	IEnumerator<ComponentType> IEnumerable<ComponentType>.GetEnumerator()
	{
		return Components.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		return Components.GetEnumerator();
	}
	public GameObject GameObject
	{
		set
		{
			gameObject = value;
			components = null;
		}
		get { return gameObject; }
	}
	public bool FindImmediateChildrenOnly
	{
		set
		{
			findImmediateChildrenOnly = value;
			components = null;
		}
		get { return findImmediateChildrenOnly; }
	}
	public List<ComponentType> Components
	{
		get
		{
			// An empty cached list counts as missing, so a GameObject with no matches is searched
			// again on every access.
			if (components == null || components.Count == 0)
			{
				components = new List<ComponentType>();
				FindComponents(components);
				components = SortComponents(components);
			}

			return components;
		}
	}
	private void FindComponents(List<ComponentType> componentList)
	{
		if (GameObject == null)
		{
			return;
		}

		// Passing true includes inactive objects; Unity's GetComponentsInChildren also returns
		// components on GameObject itself.
		var componentsFound = GameObject.GetComponentsInChildren<ComponentType>(true);

		if (componentsFound == null)
		{
			return;
		}

		foreach (var componentFound in componentsFound)
		{
			if (findImmediateChildrenOnly)
			{
				// Keeps only components whose direct parent is GameObject, which also drops any
				// component on the GameObject itself.
				if (componentFound.transform.parent != GameObject.transform)
				{
					continue;
				}
			}

			componentList.Add(componentFound);
		}
	}
	private List<ComponentType> SortComponents(List<ComponentType> componentList)
	{
		// Natural order by name, so a child named Item2 sorts before Item10.
		var sortedComponentsEnumeration = componentList.OrderBy(a => a.name, new NaturalSortComparer<string>(true));
		var sortedComponents = new List<ComponentType>();

		foreach (var sortedComponent in sortedComponentsEnumeration)
		{
			sortedComponents.Add(sortedComponent);
		}

		return sortedComponents;
	}
	public void SetNeedsRefresh()
	{
		components = null;
	}
	public ComponentType this[int i]
	{
		get { return Components[i]; }
	}
	public ComponentType this[string name]
	{
		get
		{
			// Returns the first match in sorted order, or null when no name matches exactly.
			IEnumerable<ComponentType> matchingComponents = Components.Where(component => component.name.Equals(name));

			foreach (var matchingComponent in matchingComponents)
			{
				return matchingComponent;
			}

			return null;
		}
	}
	public void Add(ComponentType item)
	{
		if (GameObject == null)
		{
			return;
		}

		// Reparenting is the only change; the cache is cleared so the next read finds the item
		// through the hierarchy search.
		item.transform.parent = this.GameObject.transform;
		this.components = null;
	}
	public void Clear()
	{
		if (GameObject == null)
		{
			return;
		}

		foreach (var component in Components)
		{
			Object.Destroy(component.gameObject);
		}

		this.components = null;
	}
	public bool Contains(ComponentType item)
	{
		return this.Components.Contains(item);
	}
	public void CopyTo(ComponentType[] array, int arrayIndex)
	{
		this.Components.CopyTo(array, arrayIndex);
	}
	public bool Remove(ComponentType item)
	{
		if (GameObject == null)
		{
			return false;
		}

		if (!this.Components.Contains(item))
		{
			return false;
		}

		Object.Destroy(item.gameObject);

		this.components = null;

		return true;
	}
	public int Count
	{
		get { return this.Components.Count; }
	}
	public bool IsReadOnly
	{
		get { return false; }
	}
	public int IndexOf(ComponentType item)
	{
		return this.Components.IndexOf(item);
	}
}
