/*
 * Plain data holder for a block header: blocks left, a block id, a short info value and a long
 * data length. Each is a get/set property that stores any value without checking it.
 */
namespace ZalraNo.Model
{
	public class BlockHeader
	{

        private int noOfBlocksLeft;
		private int blockId;
		private short info;
		private long dataLength;

		public int NoOfBlocksLeft
		{
			get	
			{
				return noOfBlocksLeft;				
			}	
			set
			{
				noOfBlocksLeft = value;
			}
		}

		public int BlockId
		{
			get	
			{
				return blockId;				
			}	
			set
			{
				blockId = value;
			}
		}

		public short Info
		{
			get	
			{
				return info;				
			}	
			set
			{
				info = value;
			}
		}

		public long DataLength
		{
			get	
			{
				return dataLength;				
			}	
			set
			{
				dataLength = value;
			}
		}

	}
}
