/*
 * Pairs one MaterialPropertyBlock with one shader property ID, so a single property can be read or
 * written through typed accessors and the block then pushed to one renderer or a collection of
 * them. Constructors that take another binder or an existing block reuse that block instead of
 * creating one. Several binders with different IDs can therefore fill the same block before it is
 * bound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.Mesh
{
	class PropertyBlockBinder
	{
		#region field

		private MaterialPropertyBlock block_;
		private int id_;
		/// <summary>
		/// Local copy of the last colour set through ColorValue, starting as white; the getter
		/// never reads the block, so clear() or writes from other binders are not reflected here.
		/// </summary>
		private Color color_;

		#endregion

		#region accessor
		public MaterialPropertyBlock Block { get { return this.block_; } }

		public float Float
		{
			get { return this.block_.GetFloat( this.id_ ); }
			set { this.block_.SetFloat( this.id_, value ); }
		}

		public Matrix4x4 Matrix
		{
			get { return this.block_.GetMatrix( this.id_ ); }
			set { this.block_.SetMatrix( this.id_, value ); }
		}

		public Texture TextureValue
		{
			get { return this.block_.GetTexture( this.id_ ); }
			set { this.block_.SetTexture( this.id_, value ); }
		}

		public Vector4 Vector
		{
			get { return this.block_.GetVector( this.id_ ); }
			set { this.block_.SetVector( this.id_, value ); }
		}

		public Color ColorValue
		{
			get { return this.color_; }
			set
			{
				this.color_ = value;
				this.block_.SetColor( this.id_, value );
			}
		}

		#endregion
		#region function

		public PropertyBlockBinder( string id )
		{
			this.setup( Shader.PropertyToID( id ), new MaterialPropertyBlock() );
		}

		public PropertyBlockBinder( int id )
		{
			this.setup( id, new MaterialPropertyBlock() );
		}

		public PropertyBlockBinder( string id, PropertyBlockBinder block )
		{
			this.setup( Shader.PropertyToID( id ), block.block_ );
		}

		public PropertyBlockBinder( int id, PropertyBlockBinder block )
		{
			this.setup( id, block.block_ );
		}

		public PropertyBlockBinder( int id, MaterialPropertyBlock block )
		{
			this.setup( id, block );
		}

		private void setup( int id, MaterialPropertyBlock block )
		{
			this.block_ = block;
			this.id_ = id;
			this.color_ = Color.white;
		}

		public void clear()
		{
			// Empties the whole block, removing the properties written by every binder that shares
			// it, not just this binder's ID.
			this.block_.Clear();
		}

		public void bind( Renderer renderer )
		{
			if ( null == renderer ) return;
			//各々新規MPBメモリを確保している
			renderer.SetPropertyBlock( this.Block );
		}

		public void bind<T>( T[] renderers ) where T : Renderer { this.bind<T, T[]>( renderers ); }
		public void bind<T>( List<T> renderers ) where T : Renderer { this.bind<T, List<T>>( renderers ); }
		public void bind<T, G>( G renderers ) where T : Renderer where G : System.Collections.Generic.IEnumerable<T>
		{
			if ( renderers == null ) return;
			foreach ( var renderer in renderers )
			{
				// Unity's overloaded equality makes a destroyed renderer compare equal to null, so
				// destroyed entries are skipped along with missing ones.
				if ( renderer == null || renderer.gameObject == null ) continue;
				//各々新規MPBメモリを確保している
				renderer.SetPropertyBlock( this.Block );
			}
		}

		#endregion
	}
}
