/*
 * A grid cell with a parent link; Kata_Zombie's path search follows parents from the goal back to
 * the start to rebuild the route.
 */
using UnityEngine;
public class Point
{
	public int x,y;

	public Point parent;

	public Point(int _x,int _y)
	{
		x = _x;
		y = _y;

		parent = null;
	}

	public Point(int _x,int _y, Point _parent)
	{
		x = _x;
		y = _y;
		
		parent = _parent;
	}

	public Point(Point p)
	{
		x = p.x;
		y = p.y;
		parent = p.parent;
	}

	/// <summary>
	/// The result's parent is a, so a plus a step reads as a neighbour of a.
	/// </summary>
	public static Point operator+(Point a, Point b)
	{
		return new Point(a.x + b.x, a.y + b.y,a);
	}

}
