/*
 * Gates mouse input behind a shared lock counter: while any Lock is unmatched by Unlock, button
 * presses and ray tests report nothing, though the raw mouse position stays readable.
 */
using UnityEngine ;

namespace Dalberix {
  public class chocoInput
  {
    /// <summary>
    /// Input passes only at 0 or below. Example: Lock, Lock, Unlock leaves 1, so input is still
    /// blocked.
    /// </summary>
    static int m_LockInput = 0;
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static void Lock()
    {
      ++m_LockInput ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static void Unlock()
    {
      // Not clamped: an extra Unlock takes the count to -1, and a following Lock brings it only to
      // 0, which lets input through.
      --m_LockInput ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static bool GetMouseButtonDown( int button )
    {
      return m_LockInput <= 0 && Input.GetMouseButtonDown( button ) ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static Vector3 GetMousePosition()
    {
      return Input.mousePosition ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static bool Raycast( Camera cam, out RaycastHit hit, float dist = 1000.0f )
    {
      if ( m_LockInput > 0 )
      {
        // A default hit is handed back so the out parameter is always set.
        hit = new RaycastHit() ;
        return false ;
      }

      Ray ray = cam.ScreenPointToRay( Input.mousePosition ) ;
      return Physics.Raycast ( ray, out hit, dist ) ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static bool Raycast2D( Camera cam, out RaycastHit2D hit )
    {
      if ( m_LockInput > 0 )
      {
        hit = new RaycastHit2D() ;
        return false ;
      }

      Ray ray = cam.ScreenPointToRay( Input.mousePosition ) ;
      
      hit = Physics2D.GetRayIntersection( ray ) ;
      return ( null != hit.collider ) ;
    }
    // ---------------------------------------------------------    
    // ---------------------------------------------------------
    public static bool IsInCollider( Camera cam, Collider2D col )
    {
      if ( m_LockInput > 0 )
      {
        return false ;
      }

      Ray ray = cam.ScreenPointToRay( Input.mousePosition ) ;
      // OverlapPoint takes the origin as a 2D point, so only its x and y, the mouse position in
      // world space, are tested.
      return col.OverlapPoint( ray.origin ) ;
    }    
  }
}
