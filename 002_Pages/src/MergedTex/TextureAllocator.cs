/*
 * Packs rectangles into a square texture of side texWidth_, which is cut into full-width
 * horizontal strips grouped into height classes from minElemH_ to maxElemH_. Free elements sit in
 * one doubly linked list per class. allocate takes the first element wide enough from the
 * request's class or a taller one, turns spare height into new strips and spare width into a
 * right-hand neighbour in the same row. deallocate merges a freed element with free row neighbours
 * of equal height, and the merged-away elements are pooled for reuse.
 */
using System;

namespace MergedTex
{
	//widthは固定で、stackのようにメモリを割り当てる

	public class TextureAllocator
	{
		private uint texWidth_;
		private uint minElemHBitIndex_;
		private uint maxElemHBitIndex_;

		private uint minElemH_;
		private uint maxElemH_;

		private Element[] freeList_;

		//削除された要素も再利用するようにした
		private Element completelyAbandonedElements_;



		public TextureAllocator( uint texWidth, byte minElemHBitIndex, byte maxElemHBitIndex )
		{
			this.texWidth_ = texWidth;
			this.minElemHBitIndex_ = minElemHBitIndex;
			this.maxElemHBitIndex_ = maxElemHBitIndex;
			// The subtraction binds before the shift, so each value is 2 to the power of its bit
			// index: 3 gives 8 and 8 gives 256.
			this.minElemH_ = 2U << (int)this.minElemHBitIndex_ - 1;
			this.maxElemH_ = 2U << (int)this.maxElemHBitIndex_ - 1;

			this.freeList_ = new Element[this.maxElemHBitIndex_ - this.minElemHBitIndex_ + 1];
			for ( int i = 0; i < this.freeList_.Length; ++i )
			{
				this.freeList_[i] = null;
			}
			var remainWidth = this.texWidth_;
			var h = this.maxElemH_;
			// Lays full-width strips from y 0, fitting as many of each height as possible before
			// halving; a width of 300 with heights 8 to 256 gives strips of 256 at y 0, 32 at y
			// 256 and 8 at y 288, with 4 rows left over.
			for ( int i = this.freeList_.Length - 1; 0 <= i; --i )
			{
				Element lastElem = null;
				for ( ; h <= remainWidth; remainWidth -= h )
				{
					var el = this.newElement( h, 0, this.texWidth_ - remainWidth );
					el.width = this.texWidth_;
					if ( lastElem == null )
					{
						lastElem = el;
						this.freeList_[i] = lastElem;
					}
					else
					{
						lastElem.freeNext = el;
						el.freePrev = lastElem;
						lastElem = el;
					}
				}
				h >>= 1;
			}
		}

		public IElement allocate( uint width, uint height )
		{
			var freeListIndex = this.getFreeListIndex( height );

			// Searches the request's class and then each taller one, and takes the first element
			// at least as wide as the request; null means nothing fits.
			for ( uint i = freeListIndex; i < this.freeList_.Length; ++i )
			{
				for ( var el = this.freeList_[i]; el != null; el = el.freeNext )
				{
					if ( width <= el.width )
					{
						el.isUsing = true;
						//unlink
						if ( (Element)this.freeList_[i] == el )
						{
							this.freeList_[i] = el.freeNext;

						}
						if ( el.freeNext != null )
						{
							el.freeNext.freePrev = el.freePrev;
						}
						if ( el.freePrev != null )
						{
							el.freePrev.freeNext = el.freeNext;
						}
						el.freeNext = el.freePrev = null;

						var fixedHeight = this.getFixedHeight( height );

						//h
						var remainHeight = el.height - fixedHeight;
						// Spare height of at least minElemH_ becomes free strips above the kept
						// part; a 256-high strip that keeps 32 yields strips of 128 at posY+32, 64
						// at posY+160 and 32 at posY+224.
						if ( this.minElemH_ <= remainHeight )
						{
							var h = this.maxElemH_;

							for ( int j = this.freeList_.Length - 1; 0 <= j; --j )
							{
								for ( ; h <= remainHeight; remainHeight -= h )
								{
									var el2 = this.newElement( h, el.posX, el.posY + el.height - remainHeight );
									el2.width = el.width;
									el2.freeNext = this.freeList_[j];
									if ( el2.freeNext != null ) el2.freeNext.freePrev = el2;
									this.freeList_[j] = el2;

                                    // The split strips start rows of their own, so they have no
                                    // row neighbours yet.
                                    el2.linePrev = null;
									el2.lineNext = null;

								}
								h >>= 1;
							}

							// The height is reduced only after the loop, because the loop needs
							// the original height to place the strips; i is reset so the width
							// remainder joins the list for the new height.
							el.height = fixedHeight;
							i = this.getFreeListIndex( fixedHeight );

                        }
						//hここまで

						//ここから幅
						var remainWidth = el.width - width;
						// A one-column leftover stays inside el; taking 100 from a 1024-wide
						// element leaves el 100 wide and a free 924-wide neighbour at posX+100.
						if ( 2 <= remainWidth )
						{
							el.width = width;
							var nextEl = this.newElement( el.height, el.posX + width, el.posY );
							nextEl.width = remainWidth;
							//insert
							nextEl.freeNext = this.freeList_[i];
							if ( nextEl.freeNext != null ) nextEl.freeNext.freePrev = nextEl;
							this.freeList_[i] = nextEl;

							nextEl.linePrev = el;
							nextEl.lineNext = el.lineNext;
							el.lineNext = nextEl;
							if ( nextEl.lineNext != null ) nextEl.lineNext.linePrev = nextEl;
						}
						return el;
					}
				}
			}

			return null;
		}

		public void deallocate( IElement elem )
		{
			var el = (Element)elem;
			//auto and manualが混在している感じになっているけど、
			//elemは残しているので結果的にそれでよい感じになっている
			if ( (el.linePrev != null && el.linePrev.height == el.height && el.linePrev.posY == el.posY && !el.linePrev.isUsing) )
			{
				// A free left neighbour of the same height and row absorbs el; that neighbour is
				// already in a free list, so the final push is skipped.
				var delEl = el;
				delEl.linePrev.width += delEl.width;
				delEl.linePrev.lineNext = delEl.lineNext;
				if ( delEl.lineNext != null ) delEl.lineNext.linePrev = delEl.linePrev;
				el = delEl.linePrev;
				this.deleteElement( delEl );
			}
			if ( (el.lineNext != null && el.lineNext.height == el.height && el.lineNext.posY == el.posY && !el.lineNext.isUsing) )
			{
				// A free right neighbour is unlinked from its free list, by height class when it
				// is the list head, and its width is folded into el.
				var delEl = el.lineNext;
				el.width += delEl.width;
				if ( delEl.freePrev == null )
				{
					this.freeList_[this.getFreeListIndex( delEl.height )] = delEl.freeNext;
				}
				else
				{
					delEl.freePrev.freeNext = delEl.freeNext;
				}
				if ( delEl.freeNext != null ) delEl.freeNext.freePrev = delEl.freePrev;
				el.lineNext = delEl.lineNext;
				if ( el.lineNext != null ) el.lineNext.linePrev = el;
				this.deleteElement( delEl );
			}
			if ( (Element)elem == el )
			{
				el.isUsing = false;
				var freeListIndex = this.getFreeListIndex( el.height );
				el.freeNext = this.freeList_[freeListIndex];
				if ( this.freeList_[freeListIndex] != null ) this.freeList_[freeListIndex].freePrev = el;
				this.freeList_[freeListIndex] = el;
			}
		}


		/// <summary>
		/// Clamps to slot 0 below the smallest class but not above the largest; an index at or past
		/// freeList_.Length makes allocate return null.
		/// </summary>
		private uint getFreeListIndex( uint height )
		{
			uint index = (uint)(32 - PMath.Bitwise.nlz( height - 1u ));
			return index < this.minElemHBitIndex_ ? 0 : index - this.minElemHBitIndex_;
		}

		private uint getFixedHeight( uint height )
		{
			return System.Math.Max( PMath.Bitwise.msb( height - 1u ) << 1, this.minElemH_ );
		}

		private Element newElement( uint height, uint posX, uint posY )
		{
			Element ret;
			// deleteElement chains pooled elements through lineNext, and setup clears every link
			// when one is reused.
			if ( this.completelyAbandonedElements_ == null )
			{
				ret = new Element();
			}
			else
			{
				ret = this.completelyAbandonedElements_;
				this.completelyAbandonedElements_ = ret.lineNext;
			}
			ret.setup( height, posX, posY );

			return ret;
		}

		private void deleteElement( Element tgt )
		{
			tgt.lineNext = this.completelyAbandonedElements_;
			this.completelyAbandonedElements_ = tgt;
		}

		private class Element : IElement
		{
			public Element lineNext;
			public Element linePrev;
			public Element freeNext;
			public Element freePrev;
			public uint height;
			public uint width;
			public uint posX;
			public uint posY;
			public bool isUsing;

			#region IElement members

			uint IElement.Height { get { return this.height; } }
			uint IElement.Width { get { return this.width; } }
			uint IElement.PosX { get { return this.posX; } }
			uint IElement.PosY { get { return this.posY; } }

			#endregion

			public void setup( uint height, uint posX, uint posY )
			{
				this.freeNext = this.freePrev = this.lineNext = this.linePrev = null;
				this.posX = posX;
				this.posY = posY;
				this.height = height;
				this.isUsing = false;
			}
		}

		public interface IElement
		{
			uint Height { get; }
			uint Width { get; }
			uint PosX { get; }
			uint PosY { get; }
		}
	}
}
