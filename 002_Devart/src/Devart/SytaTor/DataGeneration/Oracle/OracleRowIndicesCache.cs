/*
 * Stores row indices in the cache as Oracle NUMBER values. Write wraps each long in an
 * OracleNumber before WriteValues, Read casts back to long, and the select expression gives the
 * base class NUMBER(26,0) columns from DUAL.
 */
using System.Text;
using Devart.Data.Oracle;
using Devart.SytaTor.Compare.Cache;

namespace Devart.SytaTor.DataGeneration.Oracle
{
	public class OracleRowIndicesCache : RowIndicesCache
	{
		public OracleRowIndicesCache(string cacheDirectory)
			: base(cacheDirectory)
		{
		}

		public override long Read(long recordIndex, int columnIndex)
		{
			return (long)ReadValue<OracleNumber>(recordIndex, columnIndex);
		}

		public override void Write(long[] indices)
		{
			for (int i = 0; i < indices.Length; i++)
			{
				((object[])values)[i] = new OracleNumber(indices[i]);
			}

			WriteValues();
		}

		protected override string GenerateSelectExpression(int columnsCount)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ");
			for (int i = 0; i < columnsCount; i++)
			{
				// Column i is aliased by a letter from 'a', so three columns read "a,b,c".
				sb.Append("CAST(1 AS NUMBER(26,0)) AS ").Append((char)('a' + i)).Append(',');
			}

			// Drops the comma left after the last column.
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" from DUAL");
			return sb.ToString();
		}
	}
}
