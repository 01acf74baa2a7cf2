/*
 * Reads auto-numbering rules from the repository and hands out generated element names and aliases
 * built from a prefix, a counter and a suffix. The constructor runs the query at once; FromSql
 * turns each returned XML row into an AutoNumberRow and stores it under its TRX value, which may
 * be an element type or a stereotype. GetNextNameAuto and GetNextAliasAuto prefer a stereotype row
 * whose base type is empty or equals the element type, and otherwise use the element-type row.
 * Each generated value advances that row's counter, and ResetCounters puts every counter back to
 * the value first parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace EAWordImporter
{
    /// <summary>
    /// Handle Auto Counter retrieval matching trx types for element types and names
    /// Responds for methods relevant to counter and prefix and sufix data information
    /// </summary>
    public class AutoNumberData
    {
        #region Member Variables

        /// <summary>
        /// Keyed by the TRX value of each row. When the query returns the same TRX more than once,
        /// the first row read is the one kept.
        /// </summary>
        private Dictionary<string, AutoNumberRow> m_mapAutoCounterRows;
        /// <summary>
        /// Raw XML text returned by the last query run through FromSql.
        /// </summary>
        private string m_sOrigXML;

        #endregion

        #region Auto Counter Data Row

        /// <summary>
        /// AutoNumberRow Data Class
        /// </summary>
        public class AutoNumberRow
        {
            /// <summary>
            /// TRX key of the row. It stays "" when the constructor gets an empty TRX or empty
            /// notes.
            /// </summary>
            public string ElemType { get; set; }

            public bool NameOnCreate { get; set; }
            public bool AliasOnCreate { get; set; }

            public string NamePrefix { get; set; }
            /// <summary>
            /// Counter exactly as written in the notes, leading zeros included (for example "007"),
            /// while NameCounter holds its integer value (7). Generated names are built from this
            /// text.
            /// </summary>
            public string NameCounterText { get; set; }
            public int NameCounter { get; set; }
            public string NameSuffix { get; set; }
            /// <summary>
            /// When set, a stereotype row applies only to elements of this type. When empty, it
            /// applies to any element type.
            /// </summary>
            public string StereoBasetype { get; set; }


            public string AliasPrefix { get; set; }
            public string AliasCounterText { get; set; }
            public int AliasCounter { get; set; }
            public string AliasSuffix { get; set; }


            #region Cloned Member Variables

            /// <summary>
            /// Counter values first parsed from the notes, used by ResetCountersToOriginal. They
            /// stay 0 when the notes have no counter entry.
            /// </summary>
            private int m_iOrigNameCounter;
            private int m_iOrigAliasCounter;

            #endregion

            /// <summary>
            /// Splits the notes on ';' and each token on '=', filling the matching property for
            /// each known key. Keys that are not recognised are skipped.
            /// </summary>
            public AutoNumberRow(string sTrx, string sNotes)
            {
                try
                {
                    ElemType = "";
                    // An empty TRX or notes string leaves an empty row with ElemType "" and all
                    // flags false.
                    if (sTrx == "" || String.IsNullOrEmpty(sNotes)) return;
                    ElemType = sTrx;

                    //"active=1;prefix=;suffix=;counter=1;active_a=0;prefix_a=;suffix_a=;counter_a=1"
                    string[] stokens = sNotes.Split(';');
                    foreach (string item in stokens)
                    {
                        string[] slsttoken = item.Split('=');
                        // An empty token from a trailing ';' matches no case. A token without '='
                        // throws IndexOutOfRangeException at slsttoken[1], which the general catch
                        // below handles.
                        switch (slsttoken[0])
                        {
                            case "active":
                                NameOnCreate = (slsttoken[1] == "1");
                                break;
                            case "prefix":
                                NamePrefix = slsttoken[1];
                                break;
                            case "suffix":
                                NameSuffix = slsttoken[1];
                                break;
                            case "counter":
                                NameCounterText = slsttoken[1];
                                // Convert.ToInt32 accepts leading zeros, so "007" gives 7.
                                // Non-numeric text throws FormatException, and values beyond the
                                // Int32 range throw OverflowException, which the general catch
                                // handles.
                                NameCounter = Convert.ToInt32(NameCounterText);
                                m_iOrigNameCounter = NameCounter;
                                break;
                            case "active_a":
                                AliasOnCreate = (slsttoken[1] == "1");
                                break;
                            case "prefix_a":
                                AliasPrefix = slsttoken[1];
                                break;
                            case "suffix_a":
                                AliasSuffix = slsttoken[1];
                                break;
                            case "counter_a":
                                AliasCounterText = slsttoken[1];
                                AliasCounter = Convert.ToInt32(AliasCounterText);
                                m_iOrigAliasCounter = AliasCounter;
                                break;
                            case "basetype":
                                StereoBasetype = slsttoken[1];
                                break;
                        }
                    }
                }
                catch(FormatException exf)
                {
                    // The row is still constructed, keeping ElemType and any properties set before
                    // the failing token, so FromSql will store it with partial data.
                    ErrorLogs.LogException(exf);
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_STRING_NOT_HAVING_SEQUENCE_DIGITS"), Session.ProductName);
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_AUTOCOUNTER_DATAROW_ERROR"), Session.ProductName);
                }
            }

            /// <summary>
            /// Increment counter value by one for name and alias counter
            /// </summary>
            /// <param name="bIsAlias">To indicate as alias</param>
            public void IncrementCounter(bool bIsAlias = false)
            {
                if(bIsAlias)
                {
                    StringBuilder sbnew = new StringBuilder(AliasCounterText);
                    string sOld = AliasCounter.ToString();
                    // Only the last occurrence of the current number is replaced, so the text
                    // keeps its padding. For example, "007" with counter 7 becomes "008", while
                    // "009" becomes "0010" because the new number is one digit wider.
                    int iPos = sbnew.ToString().LastIndexOf(sOld, StringComparison.Ordinal);
                    // This happens when the notes had no counter entry. The text is then null, the
                    // builder starts empty, the number is never found, and only the integer
                    // advances.
                    if (iPos < 0) ++AliasCounter;
                    else sbnew.Replace(sOld, (++AliasCounter).ToString(), iPos, sOld.Length);
                    AliasCounterText = sbnew.ToString();
                }
                else
                {
                    StringBuilder sbnew = new StringBuilder(NameCounterText);
                    string sOld = NameCounter.ToString();
                    int iPos = sbnew.ToString().LastIndexOf(sOld, StringComparison.Ordinal);
                    if (iPos < 0) ++NameCounter;
                    else sbnew.Replace(sOld, (++NameCounter).ToString(), iPos, sOld.Length);
                    NameCounterText = sbnew.ToString();
                }
            }

            /// <summary>
            /// Reset counter value to the original counter value
            /// </summary>
            public void ResetCountersToOriginal()
            {
                // Replace swaps every occurrence of the current number for the original. For
                // example, "0010" after 9 was advanced to 10 becomes "009", and "009" with an
                // original of 7 becomes "007".
                StringBuilder sbnew = new StringBuilder(NameCounterText);
                sbnew.Replace(NameCounter.ToString(), m_iOrigNameCounter.ToString());
                NameCounterText = sbnew.ToString();
                NameCounter = m_iOrigNameCounter;

                StringBuilder sbnewalias = new StringBuilder(AliasCounterText);
                sbnewalias.Replace(AliasCounter.ToString(), m_iOrigAliasCounter.ToString());
                AliasCounterText = sbnewalias.ToString();
                AliasCounter = m_iOrigAliasCounter;
            }
        }

        #endregion

        /// <summary>
        /// Constructor for AutoCounter object
        /// </summary>
        public AutoNumberData()
        {
            m_mapAutoCounterRows = new Dictionary<string, AutoNumberRow>();
            // Selects TRX and Notes from the t_trxtypes rows whose description is Autocount or
            // AutocountEx, and loads them straight away.
            string sSql = @"select t_trxTypes.TRX,t_trxTypes.Notes from t_trxtypes where Description = 'Autocount' or Description = 'AutocountEx'";
            FromSql(sSql);
        }

        /// <summary>
        /// Populates rows in the map by executing the provided SQL query
        /// </summary>
        /// <param name="sSql">SQL query String</param>
        public void FromSql(string sSql)
        {
            // With no query text or no open repository, the method returns and the map stays
            // empty.
            if (string.IsNullOrEmpty(sSql) || Session.Repository == null) return;
            try
            {
                m_sOrigXML = Session.Repository.SQLQuery(sSql);
                using (XmlReader reader = XmlReader.Create(new StringReader(m_sOrigXML)))
                {
                    string sElemType = null;
                    string sNotes = null;
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        // Each Row element is read child by child until its end tag, so TRX and
                        // Notes may appear in either order.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Row")
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Row") break;
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    // Column names are matched case-insensitively. ReadString
                                    // returns the element's text content.
                                    if (reader.Name.Equals("TRX", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        sElemType = reader.ReadString();
                                    }
                                    else if (reader.Name.Equals("Notes", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        sNotes = reader.ReadString();
                                    }
                                }
                            }
                            // Rows with an empty TRX or empty notes are skipped.
                            if (sElemType != "" && sNotes != "")
                            {
                                AutoNumberRow oRow = null;
                                oRow = new AutoNumberRow(sElemType, sNotes);
                                if (oRow != null)
                                {
                                    AutoNumberRow oCheck= new AutoNumberRow("", "");
                                    // TryGetValue overwrites oCheck. A TRX already in the map is
                                    // not replaced, so the first row for each key wins.
                                    bool bexists = m_mapAutoCounterRows.TryGetValue(oRow.ElemType, out oCheck);
                                    if (!bexists) m_mapAutoCounterRows.Add(oRow.ElemType, oRow);
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException exXML)
            {
                ErrorLogs.LogException(exXML);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_ERROR_READING_AUTOCOUNTER"), Session.ProductName);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_ERROR_CREATE_AUTONUMBER"), Session.ProductName);
            }
        }

        /// <summary>
        /// Returns Name unchanged when name generation is disabled for this element type and
        /// stereotype. Otherwise it returns the generated name and advances the counter of the row
        /// used.
        /// </summary>
        public string GetNextNameAuto(string sElementType,string Stereotype, string Name)
        {
            if (sElementType == "" || !IsNameOnCreateEnabled(sElementType, Stereotype)) return Name;

            AutoNumberRow oRow = null;
            string sNameAuto = "";
            if (m_mapAutoCounterRows.TryGetValue(Stereotype, out oRow))
            {
                // A stereotype row restricted to a different base type is skipped, so the
                // element-type row is used instead.
                if (String.IsNullOrEmpty(oRow.StereoBasetype) || oRow.StereoBasetype == sElementType)
                {
                    ElementProcessRow(out sNameAuto, oRow, Stereotype);
                }
            }
            // The element-type row is consulted only when the stereotype pass produced an empty
            // string.
            if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow) && sNameAuto == "")
            {
                ElementProcessRow(out sNameAuto, oRow, sElementType);
            }
            return sNameAuto;
        }

        public void ElementProcessRow(out string sNameAuto, AutoNumberRow oRow, string typekey)
        {
            // The result is prefix + counter text + suffix. For example, "REQ-" + "007" + "" gives
            // "REQ-007", and the row's counter text becomes "008" for the next call.
            sNameAuto = oRow.NamePrefix;
            sNameAuto += oRow.NameCounterText;
            sNameAuto += oRow.NameSuffix;
            oRow.IncrementCounter();
            m_mapAutoCounterRows[typekey] = oRow;
        }

        /// <summary>
        /// Alias counterpart of GetNextNameAuto, with the same lookup order. It returns Alias
        /// unchanged when alias generation is disabled.
        /// </summary>
        public string GetNextAliasAuto(string sElementType, string Stereotype, string Alias)
        {
            if (sElementType == "" || !IsAliasOnCreateEnabled(sElementType, Stereotype)) return Alias;

            AutoNumberRow oRow = null;
            string sAliasAuto = "";
            if (m_mapAutoCounterRows.TryGetValue(Stereotype, out oRow))
            {
                if (String.IsNullOrEmpty(oRow.StereoBasetype) || oRow.StereoBasetype == sElementType)
                {
                    AiasProcessRow(out sAliasAuto, oRow, Stereotype);
                }
            }
            if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow) && sAliasAuto == "")
            {
                AiasProcessRow(out sAliasAuto, oRow, sElementType);
            }
            return sAliasAuto;
        }

        /// <summary>
        /// Builds the alias from the alias prefix, counter text and suffix, then advances only the
        /// alias counter.
        /// </summary>
        public void AiasProcessRow(out string sAliasAuto, AutoNumberRow oRow, string typekey)
        {
            sAliasAuto = oRow.AliasPrefix;
            sAliasAuto += oRow.AliasCounterText;
            sAliasAuto += oRow.AliasSuffix;
            oRow.IncrementCounter(true);
            m_mapAutoCounterRows[typekey] = oRow;
        }

        /// <summary>
        /// Check if for specified element type Name On Create flag is set to true
        /// </summary>
        /// <param name="sElementType">Element Type e.g. Class, Table</param>
        /// <param name="Stereotype">Stereotype of element</param>
        /// <returns>Boolean value indicating if Name is to be generate on element creation</returns>
        public bool IsNameOnCreateEnabled(string sElementType, string Stereotype)
        {
            // An empty element type never enables generation, even when a stereotype row exists.
            if (sElementType == "") return false;

            AutoNumberRow oRow = null;
            // A stereotype row decides when it has no base type or its base type equals the element
            // type. Otherwise the element-type row decides, and with neither the result is false.
            if (m_mapAutoCounterRows.TryGetValue(Stereotype, out oRow))
            {
                if (String.IsNullOrEmpty(oRow.StereoBasetype) || oRow.StereoBasetype == sElementType) return oRow.NameOnCreate;
                if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow)) return oRow.NameOnCreate;
            }
            else
            if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow)) return oRow.NameOnCreate;
            return false;
        }

        /// <summary>
        /// Reset all row counters to their original values
        /// </summary>
        public void ResetCounters()
        {
            // The keys are copied first because assigning through the indexer while enumerating
            // Keys would invalidate the enumerator.
            List<string> lsElemtypes = new List<string>(m_mapAutoCounterRows.Keys);
            foreach (string item in lsElemtypes)
            {
                m_mapAutoCounterRows[item].ResetCountersToOriginal();
                m_mapAutoCounterRows[item] = m_mapAutoCounterRows[item];
            }
        }

        /// <summary>
        /// Check if for specified element type Alias On Create flag is set to true
        /// </summary>
        /// <param name="sElementType">Element Type e.g. Class, Table</param>
        /// <returns>Boolean value indicating if Alias should be generate on element creation</returns>
        public bool IsAliasOnCreateEnabled(string sElementType)
        {
            // This overload looks only at the element-type row and ignores stereotype rows.
            if (sElementType == "") return false;

            AutoNumberRow oRow = null;
            if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow))
            {
                return oRow.AliasOnCreate;
            }

            return false;
        }

        /// <summary>
        /// Applies the same rule as IsNameOnCreateEnabled, but returns the alias flag. A matching
        /// stereotype row decides; otherwise the element-type row decides; with neither, the result
        /// is false.
        /// </summary>
        public bool IsAliasOnCreateEnabled(string sElementType, string Stereotype)
        {
            if (sElementType == "") return false;

            AutoNumberRow oRow = null;
            if (m_mapAutoCounterRows.TryGetValue(Stereotype, out oRow))
            {
                if (String.IsNullOrEmpty(oRow.StereoBasetype) || oRow.StereoBasetype == sElementType) return oRow.AliasOnCreate;
                if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow)) return oRow.AliasOnCreate;
            }
            else
            if (m_mapAutoCounterRows.TryGetValue(sElementType, out oRow)) return oRow.AliasOnCreate;
            return false;
        }
    }
}
