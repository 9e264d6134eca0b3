/*
 * Builds three line-drawn grids, one for each axis plane, and gives each a child quad
 * MeshCollider; only one plane is shown at a time. CreateGrid must run first: it sets the shared
 * half size, creates the grid objects, their line meshes and their colliders, and turns on the Y
 * grid. ChangeGridNum later rebuilds those same meshes in place for a new cell count. SetGridType
 * chooses the active plane, and SetCurrentHeight and GetCurrentGridPos move and read only that
 * plane along its own axis. Each cell is 0.6 units wide, and Destroy frees the meshes, objects and
 * material.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class HousingEditCollider
	{
		/// <summary>
		/// Shifts the grid lines off their plane along its normal. The collider quads lie at
		/// exactly zero, so the lines sit just beside them.
		/// </summary>
		private const float GRID_OFFSET = 0.001f;

		/// <summary>
		/// Active plane, read by SetCurrentHeight, GetCurrentGridPos and SetActive(true). It holds
		/// the enum's default value until CreateGrid sets it to Y.
		/// </summary>
		private HousingEditGridType _gridType;
		/// <summary>
		/// Half extents of the whole grid in world units, computed as cell count × 0.5 × 0.6. For
		/// example, lengthX 10 gives 3.0, so lines span x -3.0 to 3.0. Every vertex builder reads
		/// this value, so it must be set before any of them runs.
		/// </summary>
		private Vector3 _gridHalfSize;

		/// <summary>
		/// Roots of the three grids. Each root also parents the collider object that
		/// AddColliderObject creates for it.
		/// </summary>
		private GameObject _yGridObject;
		private GameObject _zGridObject;
		private GameObject _xGridObject;

		/// <summary>
		/// A single material is shared by all three renderers. It is created in the constructor and
		/// destroyed last in Destroy.
		/// </summary>
		private Material _gridMaterial;
		private MeshFilter _yGridMeshFilter;
		private MeshFilter _zGridMeshFilter;
		private MeshFilter _xGridMeshFilter;
		private MeshCollider _yGridCollider;
		private MeshCollider _zGridCollider;
		private MeshCollider _xGridCollider;

		public HousingEditCollider()
		{
			_gridMaterial = new Material( ShaderManager.Find( "Briletro/Effect/Unlit/Alpha" ) );
		}

		/// <summary>
		/// Meshes made from code are separate objects that destroying a GameObject does not free,
		/// so each mesh is destroyed explicitly before its object. Every field is nulled
		/// afterwards, so a second call does nothing.
		/// </summary>
		public void Destroy()
		{
			if ( _yGridMeshFilter != null )
			{
				UnityEngine.Object.DestroyImmediate( _yGridMeshFilter.mesh );
				_yGridMeshFilter = null;
			}
			if ( _zGridMeshFilter != null )
			{
				UnityEngine.Object.DestroyImmediate( _zGridMeshFilter.mesh );
				_zGridMeshFilter = null;
			}
			if ( _xGridMeshFilter != null )
			{
				UnityEngine.Object.DestroyImmediate( _xGridMeshFilter.mesh );
				_xGridMeshFilter = null;
			}

			if ( _yGridCollider != null )
			{
				UnityEngine.Object.DestroyImmediate( _yGridCollider.sharedMesh );
				_yGridCollider = null;
			}
			if ( _zGridCollider != null )
			{
				UnityEngine.Object.DestroyImmediate( _zGridCollider.sharedMesh );
				_zGridCollider = null;
			}
			if ( _xGridCollider != null )
			{
				UnityEngine.Object.DestroyImmediate( _xGridCollider.sharedMesh );
				_xGridCollider = null;
			}

			if ( _yGridObject != null )
			{
				UnityEngine.Object.DestroyImmediate( _yGridObject );
				_yGridObject = null;
			}
			if ( _zGridObject != null )
			{
				UnityEngine.Object.DestroyImmediate( _zGridObject );
				_zGridObject = null;
			}
			if ( _xGridObject != null )
			{
				UnityEngine.Object.DestroyImmediate( _xGridObject );
				_xGridObject = null;
			}

			if ( _gridMaterial != null )
			{
				UnityEngine.Object.DestroyImmediate( _gridMaterial );
				_gridMaterial = null;
			}
		}

		/// <summary>
		/// The order of steps matters. The half size is set first because the vertex builders read
		/// it, and the grid objects are made before the colliders because the colliders are
		/// parented to their transforms.
		/// </summary>
		public void CreateGrid( int lengthX, int lengthY, int lengthZ )
		{
			_gridHalfSize = new Vector3(
				lengthX * 0.5f * 0.6f,
				lengthY * 0.5f * 0.6f,
				lengthZ * 0.5f * 0.6f );

			_yGridObject = CreateGridObject( "GridY", CreateGridVerticesY( lengthX, lengthY, lengthZ ), out _yGridMeshFilter );
			_zGridObject = CreateGridObject( "GridZ", CreateGridVerticesZ( lengthX, lengthY, lengthZ ), out _zGridMeshFilter );
			_xGridObject = CreateGridObject( "GridX", CreateGridVerticesX( lengthX, lengthY, lengthZ ), out _xGridMeshFilter );

			// Only the wall quads get reversed triangles as well, so they have a front face on
			// both sides; the floor quad has one winding.
			AddColliderObject( "ColliderPlaneY", _yGridObject.transform, CreateColliderVerticesY(), false, out _yGridCollider );
			AddColliderObject( "ColliderPlaneZ", _zGridObject.transform, CreateColliderVerticesZ(), true, out _zGridCollider );
			AddColliderObject( "ColliderPlaneX", _xGridObject.transform, CreateColliderVerticesX(), true, out _xGridCollider );

			// The wall grids are centred on the origin, so raising them by half the height makes
			// them span from 0 up to the full height. For example, lengthY 5 gives a half size of
			// 1.5, so lines at -1.5..1.5 end up at 0..3.0.
			_zGridObject.transform.localPosition = new Vector3( 0.0f, _gridHalfSize.y, 0.0f );
			_xGridObject.transform.localPosition = new Vector3( 0.0f, _gridHalfSize.y, 0.0f );

			SetGridType( HousingEditGridType.Y );
		}

		/// <summary>
		/// Reuses the meshes and colliders that CreateGrid made, so CreateGrid must already have
		/// run. The heights are reset, while the Z grid keeps its z and the X grid keeps its x, so
		/// the current slice is kept.
		/// </summary>
		public void ChangeGridNum( int lengthX, int lengthY, int lengthZ )
		{
			_gridHalfSize = new Vector3(
				lengthX * 0.5f * 0.6f,
				lengthY * 0.5f * 0.6f,
				lengthZ * 0.5f * 0.6f );

			ChangeGridObject( _yGridObject, CreateGridVerticesY( lengthX, lengthY, lengthZ ) );
			ChangeGridObject( _zGridObject, CreateGridVerticesZ( lengthX, lengthY, lengthZ ) );
			ChangeGridObject( _xGridObject, CreateGridVerticesX( lengthX, lengthY, lengthZ ) );

			ChangeColliderObject( _yGridObject.transform, CreateColliderVerticesY(), false );
			ChangeColliderObject( _zGridObject.transform, CreateColliderVerticesZ(), true );
			ChangeColliderObject( _xGridObject.transform, CreateColliderVerticesX(), true );

			_zGridObject.transform.localPosition = new Vector3(
				0.0f,
				_gridHalfSize.y,
				_zGridObject.transform.localPosition.z );
			_xGridObject.transform.localPosition = new Vector3(
				_xGridObject.transform.localPosition.x,
				_gridHalfSize.y,
				0.0f );
		}

		/// <summary>
		/// Turns on exactly one of the three grid objects. Any other value is stored but changes
		/// nothing. The grid objects must exist, so CreateGrid has to run first.
		/// </summary>
		public void SetGridType( HousingEditGridType gridType )
		{
			_gridType = gridType;

			switch ( _gridType )
			{
				case HousingEditGridType.Y:
					_yGridObject.SetActive( true );
					_zGridObject.SetActive( false );
					_xGridObject.SetActive( false );
					break;
				case HousingEditGridType.Z:
					_yGridObject.SetActive( false );
					_zGridObject.SetActive( true );
					_xGridObject.SetActive( false );
					break;
				case HousingEditGridType.X:
					_yGridObject.SetActive( false );
					_zGridObject.SetActive( false );
					_xGridObject.SetActive( true );
					break;
			}
		}

		/// <summary>
		/// Moves only the active grid along its normal. For Y the height is used as given. For Z
		/// and X it counts from the grid's negative edge: with lengthZ 10 the half size is 3.0, so
		/// height 1.2 puts the Z grid at local z -1.8.
		/// </summary>
		public void SetCurrentHeight( float height )
		{
			switch ( _gridType )
			{
				case HousingEditGridType.Y:
					Vector3 posY = _yGridObject.transform.localPosition;
					posY.y = height;
					_yGridObject.transform.localPosition = posY;
					break;
				case HousingEditGridType.Z:
					Vector3 posZ = _zGridObject.transform.localPosition;
					posZ.z = height - _gridHalfSize.z;
					_zGridObject.transform.localPosition = posZ;
					break;
				case HousingEditGridType.X:
					Vector3 posX = _xGridObject.transform.localPosition;
					posX.x = height - _gridHalfSize.x;
					_xGridObject.transform.localPosition = posX;
					break;
			}
		}

		/// <summary>
		/// Returns Vector3.zero when the stored type is none of the three planes.
		/// </summary>
		public Vector3 GetCurrentGridPos()
		{
			switch ( _gridType )
			{
				case HousingEditGridType.Y:
					return _yGridObject.transform.localPosition;
				case HousingEditGridType.Z:
					return _zGridObject.transform.localPosition;
				case HousingEditGridType.X:
					return _xGridObject.transform.localPosition;
			}

			return Vector3.zero;
		}

		/// <summary>
		/// The new mesh is filled through SetMeshGrid, and the filter is handed back through out so
		/// that Destroy can later free its mesh.
		/// </summary>
		private GameObject CreateGridObject( string name, Vector3[] vertices, out MeshFilter outMeshFilter )
		{
			GameObject grid = new GameObject( name );
			// 内部マネージャーに登録されていないレイヤー
			grid.layer = 11;

			MeshRenderer meshRenderer = grid.AddComponent< MeshRenderer >();
			meshRenderer.material = _gridMaterial;

			MeshFilter meshFilter = grid.AddComponent< MeshFilter >();
			meshFilter.mesh = new Mesh();
			// Reads back the mesh that was just assigned, so the name and data go onto that
			// instance.
			Mesh mesh = meshFilter.sharedMesh;
			mesh.name= name;

			SetMeshGrid( mesh, vertices );

			outMeshFilter = meshFilter;
			return grid;
		}

		/// <summary>
		/// Clear empties the old indices before new vertices go in. Without it, a smaller vertex
		/// array could be checked against indices that point past its end.
		/// </summary>
		private void ChangeGridObject( GameObject gridObject, Vector3[] vertices )
		{
			MeshFilter meshFilter = gridObject.GetComponent< MeshFilter >();
			Mesh mesh = meshFilter.sharedMesh;
			mesh.Clear();

			SetMeshGrid( mesh, vertices );
		}

		/// <summary>
		/// Index i is vertex i, and with Lines topology each consecutive pair draws one segment.
		/// The builders therefore put each line's two end points next to each other. UV and colour
		/// are the same for every vertex.
		/// </summary>
		private void SetMeshGrid( Mesh mesh, Vector3[] vertices )
		{
			Vector2 DEFAULT_UV = Vector2.zero;
			Color DEFAULT_COLOR = Color.white;
			int[] indices = new int[ vertices.Length ];
			Vector2[] uv = new Vector2[ vertices.Length ];
			Color[] colors = new Color[ vertices.Length ];

			for ( int i = 0; i < indices.Length; i++ )
			{
				indices[ i ] = i;
				uv[ i ] = DEFAULT_UV;
				colors[ i ] = DEFAULT_COLOR;
			}

			// Vertices are set before the indices so that SetIndices checks them against the new
			// vertex count.
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.colors = colors;
			mesh.SetIndices( indices, MeshTopology.Lines, 0 );
		}

		/// <summary>
		/// Builds the floor grid in the XZ plane. n cells need n+1 lines, and each line needs two
		/// vertices; lengthY is not used. For example, lengthX 2 and lengthZ 3 give 3+4 lines and
		/// 14 vertices, with X lines at x -0.6, 0 and 0.6 running from z -0.9 to 0.9.
		/// </summary>
		private Vector3[] CreateGridVerticesY( int gridLengthX, int gridLengthY, int gridLengthZ )
		{
			// ラインは0からスタートなら最終インデックスを+1、1からスタートなら最終番号
			int lineNumX = gridLengthX + 1;
			int lineNumZ = gridLengthZ + 1;

			int size = lineNumX * 2 + lineNumZ * 2;
			Vector3[] vertices = new Vector3[ size ];

			int vertexIndex = 0;
			for ( int i = 0; i < lineNumX; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( -_gridHalfSize.x + 0.6f * i, GRID_OFFSET, -_gridHalfSize.z );
				vertices[ vertexIndex + 1] = new Vector3( -_gridHalfSize.x + 0.6f * i, GRID_OFFSET, _gridHalfSize.z );

				vertexIndex += 2;
			}

			for ( int i = 0; i < lineNumZ; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( -_gridHalfSize.x, GRID_OFFSET, -_gridHalfSize.z + 0.6f * i );
				vertices[ vertexIndex + 1] = new Vector3( _gridHalfSize.x, GRID_OFFSET, -_gridHalfSize.z + 0.6f * i );

				vertexIndex += 2;
			}

			return vertices;
		}

		/// <summary>
		/// Builds the XY wall grid. Its lines span ±half y, and lengthZ is not used.
		/// </summary>
		private Vector3[] CreateGridVerticesZ( int gridLengthX, int gridLengthY, int gridLengthZ )
		{
			int lineNumX = gridLengthX + 1;
			int lineNumY = gridLengthY + 1;

			int size = lineNumX * 2 + lineNumY * 2;
			Vector3[] vertices = new Vector3[ size ];

			int vertexIndex = 0;
			for ( int i = 0; i < lineNumX; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( -_gridHalfSize.x + 0.6f * i, -_gridHalfSize.y, GRID_OFFSET );
				vertices[ vertexIndex + 1] = new Vector3( -_gridHalfSize.x + 0.6f * i, _gridHalfSize.y, GRID_OFFSET );

				vertexIndex += 2;
			}

			for ( int i = 0; i < lineNumY; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( -_gridHalfSize.x, -_gridHalfSize.y + 0.6f * i, GRID_OFFSET );
				vertices[ vertexIndex + 1] = new Vector3( _gridHalfSize.x, -_gridHalfSize.y + 0.6f * i, GRID_OFFSET );

				vertexIndex += 2;
			}

			return vertices;
		}

		/// <summary>
		/// Builds the YZ wall grid. Its lines span ±half y and ±half z, and lengthX is not used.
		/// </summary>
		private Vector3[] CreateGridVerticesX( int gridLengthX, int gridLengthY, int gridLengthZ )
		{
			int lineNumZ = gridLengthZ + 1;
			int lineNumY = gridLengthY + 1;

			int size = lineNumZ * 2 + lineNumY * 2;
			Vector3[] vertices = new Vector3[ size ];

			int vertexIndex = 0;
			for ( int i = 0; i < lineNumZ; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( GRID_OFFSET, -_gridHalfSize.y, -_gridHalfSize.z + 0.6f * i );
				vertices[ vertexIndex + 1] = new Vector3( GRID_OFFSET, _gridHalfSize.y, -_gridHalfSize.z + 0.6f * i );

				vertexIndex += 2;
			}

			for ( int i = 0; i < lineNumY; i++ )
			{
				vertices[ vertexIndex ] = new Vector3( GRID_OFFSET, -_gridHalfSize.y + 0.6f * i, -_gridHalfSize.z );
				vertices[ vertexIndex + 1] = new Vector3( GRID_OFFSET, -_gridHalfSize.y + 0.6f * i, _gridHalfSize.z );

				vertexIndex += 2;
			}

			return vertices;
		}

		private void AddColliderObject( string name, Transform parent, Vector3[] vertices, bool bothFaces, out MeshCollider outCollider )
		{
			GameObject grid = new GameObject( name );
			// 配置判定用レイヤー
			grid.layer = 15;
			// Passing worldPositionStays as false puts the collider in the grid's local frame, so
			// it follows every move of the grid.
			grid.transform.SetParent( parent, false );

			Mesh mesh = new Mesh();
			mesh.name = name;
			SetMeshCollider( mesh, vertices, bothFaces );

			MeshCollider meshCollider = grid.AddComponent< MeshCollider >();
			meshCollider.sharedMesh = mesh;

			outCollider = meshCollider;
		}

		/// <summary>
		/// The search includes inactive objects, because the grid being resized is often hidden.
		/// The edited mesh is then reassigned so the collider picks up the new shape.
		/// </summary>
		private void ChangeColliderObject( Transform parent, Vector3[] vertices, bool bothFaces )
		{
			MeshCollider meshCollider = parent.GetComponentInChildren< MeshCollider >( true );
			Mesh mesh = meshCollider.sharedMesh;
			mesh.Clear();

			SetMeshCollider( mesh, vertices, bothFaces );

			meshCollider.sharedMesh = mesh;
		}

		/// <summary>
		/// The four vertices make a quad from the triangles 0-1-2 and 2-1-3. With bothFaces, the
		/// same triangles are added again with reversed winding, so there is a face toward each
		/// side.
		/// </summary>
		private void SetMeshCollider( Mesh mesh, Vector3[] vertices, bool bothFaces )
		{
			mesh.vertices = vertices;

			if ( bothFaces )
			{
				mesh.triangles = new int[] { 
					0, 1, 2,
					2, 1, 3,
					0, 2, 1,
					2, 3, 1
				};
			}
			else
			{
				mesh.triangles = new int[] {
					0, 1, 2,
					2, 1, 3
				};
			}

			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			mesh.Optimize();
		}

		/// <summary>
		/// Vertices come in the order near-left, near-right, far-left, far-right so they match the
		/// fixed triangle table in SetMeshCollider. The floor quad lies at y 0.
		/// </summary>
		private Vector3[] CreateColliderVerticesY()
		{
			return new Vector3[] {
				new Vector3( -_gridHalfSize.x, 0.0f, _gridHalfSize.z ),
				new Vector3( _gridHalfSize.x, 0.0f, _gridHalfSize.z ),
				new Vector3( -_gridHalfSize.x, 0.0f, -_gridHalfSize.z ),
				new Vector3( _gridHalfSize.x, 0.0f, -_gridHalfSize.z ),
			};
		}

		/// <summary>
		/// Wall quad in the XY plane at z 0, covering the full half extents.
		/// </summary>
		private Vector3[] CreateColliderVerticesZ()
		{
			return new Vector3[] {
				new Vector3( _gridHalfSize.x, _gridHalfSize.y, 0.0f ),
				new Vector3( -_gridHalfSize.x, _gridHalfSize.y, 0.0f ),
				new Vector3( _gridHalfSize.x, -_gridHalfSize.y, 0.0f ),
				new Vector3( -_gridHalfSize.x, -_gridHalfSize.y, 0.0f ),
			};
		}

		/// <summary>
		/// Wall quad in the YZ plane at x 0, covering the full half extents.
		/// </summary>
		private Vector3[] CreateColliderVerticesX()
		{
			return new Vector3[] {
				new Vector3( 0.0f, _gridHalfSize.y, -_gridHalfSize.z ),
				new Vector3( 0.0f, _gridHalfSize.y, _gridHalfSize.z ),
				new Vector3( 0.0f, -_gridHalfSize.y, -_gridHalfSize.z ),
				new Vector3( 0.0f, -_gridHalfSize.y, _gridHalfSize.z ),
			};
		}

		/// <summary>
		/// Passing true reapplies the stored type, so only the last chosen plane comes back.
		/// Passing false hides all three.
		/// </summary>
		public void SetActive( bool b )
		{
			if ( b )
			{
				SetGridType( _gridType );
			}
			else
			{
				_yGridObject.SetActive( false );
				_zGridObject.SetActive( false );
				_xGridObject.SetActive( false );
			}
		}
	}
}
