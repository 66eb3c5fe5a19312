/*
 * Holds one row of clear-condition team data as integers that only this class can set, and fills
 * it from CSV. The nested Mapper creates an empty record, then picks a setter for each column by
 * its header name, and each setter reads that column's value as an int.
 */
using System;
using OTL;

public class ClearConditionTeamRecord : IRecord<int>
{
    /// <summary>
    /// Keys the record by mst_clear_condition_team_id, so the key is meaningful only after that
    /// column has been mapped.
    /// </summary>
    public int PrimaryKey { get { return this.mst_clear_condition_team_id; } }

    public int mst_clear_condition_team_id { get; private set; }
    public int clear_condition_team_id { get; private set; }
    public int complete_id { get; private set; }
    public int complete_param1 { get; private set; }
    public int complete_param2 { get; private set; }



    public class Mapper : CsvMapper<ClearConditionTeamRecord>
    {
        public Mapper(CsvReader reader)
            : base(reader)
        {
        }





        protected override ClearConditionTeamRecord CreateRecord()
        {
            return new ClearConditionTeamRecord();
        }

        /// <summary>
        /// Takes a column header name and returns a delegate that writes one parsed value into a
        /// record. The three id columns pass -1 to ReadInt32, and the two param columns pass 0.
        /// </summary>
        protected override Action<ClearConditionTeamRecord, CsvReader> CreateMapper(string fieldName)
        {
            switch (fieldName)
            {
                case "mst_clear_condition_team_id":
                    return (r, v) => r.mst_clear_condition_team_id = v.ReadInt32(-1);
                case "clear_condition_team_id":
                    return (r, v) => r.clear_condition_team_id = v.ReadInt32(-1);
                case "complete_id":
                    return (r, v) => r.complete_id = v.ReadInt32(-1);
                case "complete_param1":
                    return (r, v) => r.complete_param1 = v.ReadInt32(0);
                case "complete_param2":
                    return (r, v) => r.complete_param2 = v.ReadInt32(0);
                // Any other header name gets null instead of a setter.
                default:
                    return null;
            }
        }
    }
}
