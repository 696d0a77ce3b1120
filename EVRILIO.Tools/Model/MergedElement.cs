/*
 * Holds one merged cell range: a column name with first and last row and column indexes.
 */
namespace EVRILIO.Tools.Model
{
   public  class MergedElement
    {
       public string columnName { get; set; }

       public int beginRow { get; set; }

       public int endRow { get; set; }

       public int beginColumn { get; set; }

       public int endColumn { get; set; }
    }
}
