/*
 * Lays out the transform's direct children as a grid. In the default mode it also reports the
 * laid-out size in TotalW and TotalH, which FDragableContainer reads as its scroll range. Sort
 * gathers the children, orders them by name and calls Reposition. addItem, removeItem and Clear
 * create and destroy child objects tracked in items, but none of them repositions, so Sort must
 * follow changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.valdaren.framework.ui{

public class FGrid : MonoBehaviour
{
	public enum Arrange
	{
		Horizontal = 0,
		Vertical	
	}
	
	public Arrange Arrangement;
	public List<Transform> children = new List<Transform>();
	
	/// <summary>
	/// Cells per row (Horizontal) or per column (Vertical); zero or less puts all cells in one
	/// line.
	/// </summary>
	public int MaxPerLine;

	/// <summary>
	/// PerWidth and PerHeight pad the totals, while CellWidth and CellHeight are the step between
	/// cells.
	/// </summary>
	public float PerWidth=200;
	public float PerHeight=200;
	public float CellWidth = 200f;
	public float CellHeight = 200f;

	public float TotalW=0;
	public float TotalH=0;
	
	private List<GameObject> items = new List<GameObject>();
	/// <summary>
	/// Items per page in layout mode 1, where each later page shifts 800 units right. It must be
	/// non-zero there, since it is an integer divisor.
	/// </summary>
	public int pagenum;
	private bool reposition;
	/// <summary>
	/// 1 selects the paged layout offset by repv. Any other value selects the shifted layout that
	/// sets TotalW and TotalH.
	/// </summary>
	public int repositiontype;
	public Vector3 repv;
	public bool isSortGrid;
	

	public GameObject addItem(string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = gameObject.transform;
		obj.layer = gameObject.layer;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		items.Add(obj);
		
		return obj;
	}
	public void removeItem(GameObject obj)
	{
		// Unparenting first removes the object from the transform's children at once, because
		// Destroy takes effect only at the end of the frame.
		obj.transform.parent=null;
		Destroy(obj);
		items.Remove(obj);
	}
	
	public void Clear()
	{
		foreach (GameObject obj in items)
		{
			obj.transform.parent = null;
			Destroy(obj);
		}
		
		children.Clear();
		items.Clear();
	}

	public void Sort()
	{
		children.Clear();
        foreach (Transform child in transform)
			children.Add(child);

		// Name order sets the layout order, so item10 comes before item2.
		children.Sort(CompareFunc);
			Reposition();
	}
	
	private int CompareFunc(Transform left,Transform right)
	{
		if (string.Compare(left.name, right.name) > 0)
			return 1;
		else if (string.Compare(left.name, right.name) < 0)
			return -1;
		else
			return 0;
	}

	private void Reposition()
	{
		if (repositiontype == 1) {
			float currentX = 0;
			float currentY = 0;


			for (int i = 0; i < children.Count; i++) {
				float x = 0, y = 0;
				switch (Arrangement) {
				case Arrange.Horizontal:
						// Example with pagenum 6, MaxPerLine 3 and CellWidth 200: index 7 is on
						// page 1, column 1, row 0, so x = 200 + repv.x + 800.
						if(i/pagenum==0){
						if (MaxPerLine <= 0) {
								x = i * CellWidth + repv.x;
								y = 0;
						} else {
								x = (i % MaxPerLine) * CellWidth + repv.x;
								y = repv.y - (i / MaxPerLine) * CellHeight;
						}
							}else{

								if (MaxPerLine <= 0) {
									x = i * CellWidth + repv.x;
									y = 0;
								} else {
									x = (i % MaxPerLine) * CellWidth + repv.x  +(i/pagenum)*800;
									y = repv.y - ((i-((i/pagenum)*pagenum))/ MaxPerLine) * CellHeight;
								}
							}
					break;
				case Arrange.Vertical:
					if (MaxPerLine <= 0) {
						x = 0;
						y = i * CellHeight;
					} else {
						x = (i / MaxPerLine) * CellWidth;
						y = (i % MaxPerLine) * CellHeight;
					}

					break;
				}

				if (x > currentX)
					currentX = x;

				if (y > currentY)
					currentY = y;

				// Only this mode skips null entries.
				if (children [i] != null) {
					children [i].localPosition = new Vector3 (x, y, 0);
				}
			}
		} else {

			float currentX = 0;
			float currentY = 0;

			for (int i = 0; i < children.Count; i++) {
                            float x = 0, y = 0;
                            switch (Arrangement)
                            {
                                case Arrange.Horizontal:

									if (MaxPerLine <= 0){
                                    x = i * CellWidth;
                                    y = 0;
                                }else{
                                    x = (i % MaxPerLine) * CellWidth;
                                    y = (i / MaxPerLine) * CellHeight;
                                }
                                    
                                    break;
                                case Arrange.Vertical:
                                    if(MaxPerLine<=0){
                                        x = 0;
                                        y = i * CellHeight;
                                    }
                                    else{
                                        x = (i / MaxPerLine) * CellWidth;
                                        y = (i % MaxPerLine) * CellHeight;
                                    }

                                    break;
                            }

                            if (x > currentX)
                                currentX = x;

                            if (y > currentY)
                                currentY = y;

                            // y is negated so rows run downward; currentX and currentY hold the
                            // largest offsets.
                            children[i].localPosition = new Vector3(x, -y, 0);
                        }
				// Shifts left by the widest x and up by part of the height; MaxPerLine 3 with
				// currentY 400 moves up 133.3. A single child moves up half a cell.
				if(isSortGrid==false){
					if(children.Count==1){

						foreach (Transform trans in children){
							trans.localPosition += new Vector3(-currentX , currentY+CellHeight/2, 0);
						}
					}else if(MaxPerLine>1){
						foreach (Transform trans in children){
							trans.localPosition += new Vector3(-currentX , currentY/MaxPerLine, 0);
						}
					}else if(MaxPerLine<2){
						foreach (Transform trans in children){
							trans.localPosition += new Vector3(-currentX , currentY, 0);
						}
					}


				}else{
					// Sort grids are shifted by half the extents.
					foreach (Transform trans in children){
						trans.localPosition += new Vector3(-currentX/2 , currentY/2, 0);
					}
				}
			// Totals are the last cell offset plus one pad: 3 columns of 200 with PerWidth 200
			// give 400 + 200 = 600.
			TotalW=currentX;
			TotalH=currentY;

			TotalW+=PerWidth;
			TotalH+=PerHeight;
		}
	}
}

}
