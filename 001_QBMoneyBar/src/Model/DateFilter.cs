namespace QBMoneyBar.Model
{
  /// <summary>
  /// Defines the filter criterias for Date
  /// </summary>
  public enum DateFilter : short
  {
    // Do not change the order of enumeration else performance will be drastically effected
    // for low end system to local Db system. (Change should be reflected to m_comboBoxStringArray)

    /// <summary>
    /// Request 6620 - QBRC, Request # 1.2, 1.6
    /// </summary>
    Filter_By_All = 0,
    /// <summary>
    /// The values are explicit, so moving a line does not renumber it. A new member needs a new,
    /// unused number.
    /// </summary>
    Filter_By_thisFiscalYear = 1,

    /// <summary>
    /// Request 7790 - Daily, Request # 2.4
    /// Rename 90 as 30 days
    /// Request 7485 — Daily: Add new date filters
    /// </summary>
    Filter_By_90days = 2,
    Filter_By_Today = 3,
    Filter_By_ThisWeek = 4,
    Filter_By_ThisMonth = 5,
    Filter_By_ThisWeektodate = 6,
    Filter_By_ThisMonthtodate = 7,
    Filter_By_ThisQuater = 8,
    Filter_By_ThisQuatertodate = 9,
    Filter_By_ThisFiscalyeartodate = 10,
    Filter_By_Yesterday = 11,
    Filter_By_LastWeek = 12,
    Filter_By_LastWeektodate = 13,
    Filter_By_LastMonth = 14,
    Filter_By_LastMonthtodate = 15,
    Filter_By_LastFiscalQuater = 16,
    Filter_By_LastFiscalQuatertodate = 17,
    Filter_By_LastFiscalYear = 18,
    Filter_By_LastFiscalYeartodate = 19,
    Filter_By_NextWeek = 20,
    Filter_By_Next4Week = 21,
    Filter_By_NextMonth = 22,
    Filter_By_NextFiscalQuater = 23,
    Filter_By_NextFiscalYear = 24,

    /// <summary>
    /// Appended as 25 rather than inserted, so values 0 to 24 keep their meaning for anything that
    /// stores or indexes by them.
    /// </summary>
    Filter_By_30days = 25,
  }
}
