/*
 * Defines one data-bundle record per achievement, identified by achievementId. It points to three
 * TaggedString records for the achievement's name, in-progress text and completed text, and holds
 * two integer settings for the amount required and the points awarded.
 */
using UnityEngine;

[DataBundleClass]
public class AchievementData
{
    [ DataBundleField( ColumnWidth = 200 ) ]
    [ DataBundleKey ]
    public string               achievementId;
    
    /// <summary>
    /// The three lookup fields below all share the TaggedString schema filter. Each one holds a
    /// record key rather than the text itself.
    /// </summary>
    [ DataBundleField( ColumnWidth = 200, TooltipInfo = "Dest:achievementNameLookup" ) ]
    [ DataBundleSchemaFilter( typeof( TaggedString ) ) ]
    public DataBundleRecordKey  achievementNameLookup;
    
    [ DataBundleField( ColumnWidth = 200, TooltipInfo = "Dest:achievementInProgressTextLookup" ) ]
    [ DataBundleSchemaFilter( typeof( TaggedString ) ) ]
    public DataBundleRecordKey  achievementInProgressTextLookup;
    
    [ DataBundleField( ColumnWidth = 200, TooltipInfo = "Dest:achievementCompleteTextLookup" ) ]
    [ DataBundleSchemaFilter( typeof( TaggedString ) ) ]
    public DataBundleRecordKey  achievementCompleteTextLookup;
    
    /// <summary>
    /// Both integer fields default to zero when a record leaves them unset.
    /// </summary>
    [ DataBundleField( ColumnWidth = 100 ) ]
    public int                  amountRequired              = 0;
    
    [ DataBundleField( ColumnWidth = 100 ) ]
    public int                  achievementPoints           = 0;
}
