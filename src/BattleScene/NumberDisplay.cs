/*
 * Draws an integer as a row of textured quads, one per digit plus an optional sign cell. Each
 * cell's UVs are cut out of a strip of glyphs in the material's texture. Setting Value rebuilds
 * the mesh only when the number changes, and Awake seeds it from initialValue. The mesh grows when
 * more cells are needed but never shrinks, so unused trailing cells get zero UVs instead.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
[RequireComponent( typeof( MeshFilter ) )]
public class NumberDisplay : MonoBehaviour {

  public Vector2 pivot = Vector2.zero;
  public float width = 24;
  public float height = 24;
  public float spacing;
  public bool isSigned;
  public TextAnchor anchor = TextAnchor.MiddleRight;
  public int initialValue;
  private int value_ = 0;
  private int maxRank = 0;

  public int Value {
    get {
      return value_;
    }
    set {
      if ( value_ != value ) {
        value_ = value;
        UpdateMesh();
      }
    }
  }

  private void UpdateMesh() {
    MeshFilter labelFilter = GetComponent<MeshFilter>();

    Mesh labelMesh;

    int number = Mathf.Abs( value_ );

    bool hasSign = ( isSigned || value_ < 0 );

    // Cell count is the digit count plus one for a sign. For -123, Log10 gives 2, plus 2 for the
    // sign, so 4 cells. An unsigned 7 gives 0 + 1 = 1 cell.
    int rank = ( ( number < 10 ) ? 0 : (int)Mathf.Log10( number ) ) + ( hasSign ? 2 : 1 );

    if ( rank > maxRank ) {
      maxRank = rank;
      // 頂点配列を用意
      var vertices = new Vector3[ 4 * rank ];
      var normals = new Vector3[ 4 * rank ];

      var triangles = new int[ 6 * rank ];
      float max_width = width * rank + spacing * ( rank - 1 );
      // TextAnchor runs Upper, Middle, Lower by Left, Center, Right, so ax is 0, 0.5 or 1 by
      // column and ay by row. With MiddleRight, ax is 1 and cx is -width, so the rightmost cell
      // ends at x 0. Cells are laid out leftward from cx, so cell 0 is the ones digit.
      float ax = 0.5f * ( (int)anchor % 3 );
      float ay = 0.5f * ( (int)anchor / 3 );
      float cx = max_width * ( 1 - ax ) - width;
      float cy = height * ay;
      for ( int i = 0; i < rank; ++i ) {
        float x = cx - width * i - spacing * i;
        float y = cy;
        vertices[ 4 * i ] = new Vector3( x, y, 0 );
        vertices[ 4 * i + 1 ] = new Vector3( x + width, y, 0 );
        vertices[ 4 * i + 2 ] = new Vector3( x, y - height, 0 );
        vertices[ 4 * i + 3 ] = new Vector3( x + width, y - height, 0 );
        triangles[ 6 * i ] = 4 * i;
        triangles[ 6 * i + 1 ] = 4 * i + 1;
        triangles[ 6 * i + 2 ] = 4 * i + 2;
        triangles[ 6 * i + 3 ] = 4 * i + 3;
        triangles[ 6 * i + 4 ] = 4 * i + 2;
        triangles[ 6 * i + 5 ] = 4 * i + 1;
      }
      for ( int i = 0; i < normals.Length; ++i ) {
        normals[ i ] = Vector3.back;
      }

      labelMesh = new Mesh();
      labelMesh.vertices = vertices;
      labelMesh.SetTriangles( triangles, 0 );
    } else {
      // Reuses the existing mesh and rewrites positions for the first rank cells only. Cells past
      // rank keep their old positions but get zero UVs below.
      labelMesh = labelFilter.mesh;
      var vertices = labelMesh.vertices;
      float max_width = width * rank + spacing * ( rank - 1 );
      float ax = 0.5f * ( (int)anchor % 3 );
      float ay = 0.5f * ( (int)anchor / 3 );
      float cx = max_width * ( 1 - ax ) - width;
      float cy = height * ay;
      for ( int i = 0; i < rank; ++i ) {
        float x = cx - width * i - spacing * i;
        float y = cy;
        vertices[ 4 * i ] = new Vector3( x, y, 0 );
        vertices[ 4 * i + 1 ] = new Vector3( x + width, y, 0 );
        vertices[ 4 * i + 2 ] = new Vector3( x, y - height, 0 );
        vertices[ 4 * i + 3 ] = new Vector3( x + width, y - height, 0 );
      }
      labelMesh.vertices = vertices;
    }

    // 各面ごとの UV X,Y  
    var uv = new Vector2[ 4 * maxRank ];
    var tex = renderer.material.mainTexture;
    // uy is the top of the glyph row in UV space, pivot.y pixels down from the texture's top.
    // Digit n sits n cell widths right of pivot.x.
    float uy = 1 - pivot.y / tex.height;
    float wx = width / tex.width;
    float wy = height / tex.height;
    for ( int i = 0; i < maxRank; ++i ) {
      if ( i >= rank ) {
        uv[ 4 * i ] = Vector2.zero;
        uv[ 4 * i + 1 ] = Vector2.zero;
        uv[ 4 * i + 2 ] = Vector2.zero;
        uv[ 4 * i + 3 ] = Vector2.zero;
      } else if ( hasSign && i == rank - 1 ) {
        // The sign is the last, leftmost cell. It takes the first glyph slot for a positive value
        // and the second for zero or a negative one, so an isSigned display of 0 shows the second
        // glyph.
        float tx = value_ > 0 ? 0 : wx;
        float ty = 1 - ( uy + wy );
        uv[ 4 * i ] = new Vector2( tx, ty );
        uv[ 4 * i + 1 ] = new Vector2( tx + wx, ty );
        uv[ 4 * i + 2 ] = new Vector2( tx, ty - wy );
        uv[ 4 * i + 3 ] = new Vector2( tx + wx, ty - wy );
      } else {
        // Takes off the lowest digit each pass, so cell i shows the 10^i digit.
        int num = number % 10;
        number /= 10;
        float tx = ( pivot.x + width * num ) / tex.width;
        float ty = uy;
        uv[ 4 * i ] = new Vector2( tx, ty );
        uv[ 4 * i + 1 ] = new Vector2( tx + wx, ty );
        uv[ 4 * i + 2 ] = new Vector2( tx, ty - wy );
        uv[ 4 * i + 3 ] = new Vector2( tx + wx, ty - wy );
      }
    }
    labelMesh.uv = uv;

    labelFilter.mesh = labelMesh;
  }

  private void Awake() {
    value_ = initialValue;
    UpdateMesh();
  }
}
