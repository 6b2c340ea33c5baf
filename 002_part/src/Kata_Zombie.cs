/*
 * Moves a zombie across the labyrinth grid one tile at a time. Update picks a random empty tile,
 * asks FindPath for a waypoint list to it, turns toward the first waypoint for one second, then
 * lerps from tile to tile. The Animator "Speed" float follows this as 0 when idle, 1 when turning
 * and 2 when walking. Grid coordinates come from LabyrintheBuilder's static Array, TileNumber and
 * m_WallSize, which must be filled before Start runs. FindPath ranks open tiles only by
 * straight-line distance to the goal.
 */
using UnityEngine;
using System.Collections.Generic;

public class Kata_Zombie : MonoBehaviour
{
	public float MOVE_SPEED = 1.0f;

	private Vector3 m_StartPosition;
    Vector3 m_LastPosition;
	float m_LastRotation,m_NewRotation;
	Vector3 m_BasePosition;
	float m_MovementTimer;
	float m_wanderTimer;
	public Animator m_Animator;
    
	/// <summary>
	/// Only the four orthogonal steps, so paths never move diagonally past wall corners.
	/// </summary>
	Point[] m_Movements =
	{
		new Point(-1,0),new Point(1,0),new Point(0,1),new Point(0,-1)
	};
	Point m_CurrentTarget;
	List<Point> m_OpenList = new List<Point>();
	List<Point> m_CloseList = new List<Point>();
	List<Vector3> m_WayPoint = new List<Vector3>();
	float m_RotationTimer = 1.0f;
	// Use this for initialization
	void Start ()
	{	
		// This corner is grid tile (0,0); world x and z drop by one wall size per column or row,
		// matching LabyrintheBuilder. Example: TileNumber 21 and a wall 10 wide give x 105 at
		// column 0 and 95 at column 1.
		m_StartPosition = new Vector3((LabyrintheBuilder.TileNumber / 2.0f) * LabyrintheBuilder.m_WallSize.x, 52.25f, (LabyrintheBuilder.TileNumber / 2.0f) * LabyrintheBuilder.m_WallSize.z);
        	
		m_BasePosition = transform.position;
        	
		m_Animator = GetComponent<Animator>();
		m_LastRotation = transform.rotation.eulerAngles.y;
	}
	Point GetZombieGridPosition()
	{
		// Inverse of the waypoint formula in FindPath: with start x 105 and wall width 10, a
		// zombie at x 85 is in column round(20/10) = 2.
		return new Point(Mathf.RoundToInt(Mathf.Abs(transform.position.x - m_StartPosition.x) / LabyrintheBuilder.m_WallSize.x), Mathf.RoundToInt(Mathf.Abs(transform.position.z - m_StartPosition.z) / LabyrintheBuilder.m_WallSize.z));
	}
	// Update is called once per frame
	void Update ()
	{
		// A positive m_wanderTimer means the zombie is still turning in place toward its first
		// waypoint.
		if(m_wanderTimer <= 0.0f)
		{
			// One random tile is tried per frame; a wall or an unreachable tile leaves the list
			// empty, so a new tile is tried next frame.
			if(m_WayPoint.Count == 0)
			{
                m_Animator.SetFloat("Speed", 0);
                Point l_Pos = GetZombieGridPosition();
				// The upper bound is exclusive, so targets span every tile of the grid.
				m_CurrentTarget = new Point(Random.Range(0, LabyrintheBuilder.TileNumber), Random.Range(0, LabyrintheBuilder.TileNumber));
				
				if(IsWalkable(m_CurrentTarget))
				{
					FindPath(l_Pos,m_CurrentTarget);
					m_LastPosition = transform.position;
					if(m_WayPoint.Count > 0)
					{
						m_LastRotation = transform.rotation.eulerAngles.y;
						m_NewRotation = Quaternion.LookRotation(m_WayPoint[0] - transform.position).eulerAngles.y;
						m_wanderTimer = 1.0f;
					}
				}
			}
			else if(m_MovementTimer >= 1.0f)
			{
				m_MovementTimer = 0.0f;

				Vector3 l_Target = m_WayPoint[0];
				l_Target.y = m_BasePosition.y;
				transform.position = l_Target;
				m_WayPoint.RemoveAt(0);
                m_LastPosition = transform.position;
                m_LastPosition.y = m_BasePosition.y;

                m_Animator.SetFloat("Speed", 2);

				if(m_WayPoint.Count > 0)
				{
					m_NewRotation = Quaternion.LookRotation(m_WayPoint[0] - transform.position).eulerAngles.y;
					m_LastRotation = transform.rotation.eulerAngles.y;
					m_RotationTimer = 0.0f;
				}
			}
			else
			{
				Vector3 l_Target = Vector3.Lerp(m_LastPosition, m_WayPoint[0], m_MovementTimer); 
				l_Target.y = m_BasePosition.y;

				transform.position = l_Target;
				m_MovementTimer += Time.deltaTime * MOVE_SPEED;

				if(m_RotationTimer < 1.0f)
				{
					// Turning toward the next waypoint takes about a third of a second, clamped at
					// 1 so LerpAngle never overshoots.
					m_RotationTimer += Time.deltaTime * 3.0f;

					if(m_RotationTimer > 1.0f)
					{
						m_RotationTimer = 1.0f;
					}

					Vector3 l_NewEuler = Vector3.zero;
					l_NewEuler.y = Mathf.LerpAngle(m_LastRotation, m_NewRotation, m_RotationTimer);

					transform.rotation = Quaternion.Euler(l_NewEuler);
				}

                m_Animator.SetFloat("Speed", 2);
			}
		}
		else
		{
            m_Animator.SetFloat("Speed", 1);

			m_wanderTimer -= Time.deltaTime;
			if(m_wanderTimer <= 0.0f)
			{
				m_wanderTimer = 0.0f;
			}
			Vector3 l_NewEuler = Vector3.zero;
			// The angles are swapped because m_wanderTimer counts down from 1: at 1 the heading is
			// m_LastRotation and at 0 it is m_NewRotation.
			l_NewEuler.y = Mathf.LerpAngle(m_NewRotation, m_LastRotation, m_wanderTimer);
			
			transform.rotation = Quaternion.Euler(l_NewEuler);
		}
	}
	void FindPath(Point Start, Point End)
	{
		// Cleared first so that an equal start and goal, or a failed search, leave no waypoints
		// and Update picks a new target.
		m_WayPoint.Clear();

		if(PointEqual(Start, End))
		{
			return;
		}

		m_OpenList.Clear();
		m_CloseList.Clear();
		
		// Start's neighbours are seeded here with Start as their parent, and Start is then closed;
		// this is the same as a first expansion.
		m_OpenList.Add(Start);
		
		for(int i = 0; i < m_Movements.Length; ++i)
		{
			Point tempPoint = new Point(Start.x + m_Movements[i].x,
			                            Start.y + m_Movements[i].y, Start);
			
			if(Inbounds(tempPoint) && 
			   IsWalkable(tempPoint))
			{
				m_OpenList.Add(tempPoint);
			}
		}
		
		m_OpenList.Remove(Start);
		m_CloseList.Add(Start);
		
		
		bool Exhausted = (m_OpenList.Count == 0);
		bool Found = false;
		
		while(!Exhausted && !Found)
		{
			float minLength = float.PositiveInfinity;
			Point tempPoint = null;
			for(int i = 0; i < m_OpenList.Count; ++i)
			{
				// Ties keep the tile that comes first in the open list.
				float length = Distance(m_OpenList[i],End);
				
				if(length < minLength)
				{
					minLength = length;
					tempPoint = m_OpenList[i];
				}	
			}
			
			if(tempPoint != null)
			{
				m_OpenList.Remove(tempPoint);
				m_CloseList.Add(tempPoint);
				
				if(PointEqual(tempPoint,End))
				{
					Found = true;
					// The goal Point passed in has no parent; copying the parent of the matched
					// tile lets the backtrack begin at End. This changes the caller's Point
					// object.
					End.parent = tempPoint.parent;
				}
				else
				{
					for(int i = 0; i < m_Movements.Length; ++i)
					{
						Point neighbour = new Point(tempPoint.x + m_Movements[i].x,
						                            tempPoint.y + m_Movements[i].y, tempPoint);
						
						if(Inbounds(neighbour) && IsWalkable(neighbour))
						{
							// A tile is queued only once, keeping the parent that first reached
							// it.
							if(!FindInList(neighbour, m_CloseList) &&
							   !FindInList(neighbour, m_OpenList))
							{
								m_OpenList.Add(neighbour);
							}
						}
					}
				}
			}
			else
			{
				Exhausted = true;
			}
			
			if(m_OpenList.Count == 0)
			{
				Exhausted = true;
			}
		}
		
		if(Found)
		{
			Point p = End;
			
			// Stops at Start, whose parent is null, so Start is not a waypoint. A route Start, A,
			// End is gathered as [End, A] and then reversed to [A, End].
			while(p.parent != null)
			{
				Vector3 return_point;
				return_point.x = m_StartPosition.x - p.x * LabyrintheBuilder.m_WallSize.x;
				return_point.y = transform.position.y;
				return_point.z = m_StartPosition.z - p.y * LabyrintheBuilder.m_WallSize.z;
				m_WayPoint.Add(return_point);
				p = p.parent;
			}
			
			m_WayPoint.Reverse();
		}
	}
	float Distance(Point a, Point b)
	{
		return Mathf.Sqrt(Mathf.Pow(b.x - a.x,2) + Mathf.Pow(b.y - a.y,2));
	}
	
	bool Inbounds(Point p)
	{
		return p.x >= 0 && p.y >= 0 && p.x < LabyrintheBuilder.TileNumber && p.y < LabyrintheBuilder.TileNumber;
	}
	bool IsWalkable(Point p)
	{
		// Array is indexed [row][column], that is [y][x], with no bounds check of its own.
		return LabyrintheBuilder.Array[p.y][p.x] == (int)LabyrintheBuilder.MapDefinition.EMPTY;
	}
	bool FindInList(Point p, List<Point> list)
	{
		for(int i = 0; i < list.Count; ++i)
		{
			if(PointEqual(list[i],p))
			{
				return true;
			}
		}
		
		return false;
	}
	bool PointEqual(Point a, Point b)
	{
		return a.x == b.x && a.y == b.y;
	}
}
