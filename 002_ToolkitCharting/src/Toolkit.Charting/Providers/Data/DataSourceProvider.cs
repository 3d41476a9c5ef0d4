/*
 * Turns the XML output of a data source into a chart table (VTable). ParseFromXml reads the
 * provider's configuration: the expected list and item element names, an ordered set of
 * attribute-to-column mappings with types, optional 1-based item numbers to skip, and the data
 * source itself. ComputeData selects from that source and converts the root it returns. The table
 * gets one header column per mapping and one row per item that is not skipped, and each cell is
 * parsed from its mapped attribute by the mapping's type. ParseFromXml must run before
 * ComputeData, because it sets the data source and the mappings.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Toolkit.Charting;
using Toolkit.Charting.Providers;
using Toolkit.Core.Extensions ;
using Toolkit.Runtime.Values ;
using Toolkit.Runtime.Engines ;
using Toolkit.Data.Sources ;
using Toolkit.Core.CodeGen;
using Toolkit.Runtime.Types;


namespace Toolkit.Charting.Providers.Data
				{
				public class DataSourceProvider :
				AChartDataProvider
								{
								/// <summary>
								/// Set only by ParseFromXml, from the first child of the
								/// data-source wrapper, and read by ComputeData.
								/// </summary>
								private IDataSource __DataSource ;

								/// <summary>
								/// Expected name of the root element the data source returns: an
								/// unqualified list element unless list-setup replaces it.
								/// </summary>
								private TagSetup ListSetup = new TagSetup(string.Empty, "list") ;

								/// <summary>
								/// Expected name of each row element under the list root:
								/// unqualified item unless item-setup replaces it.
								/// </summary>
								private TagSetup ItemSetup = new TagSetup(string.Empty, "item") ;

								/// <summary>
								/// Keyed by source attribute name; SortedDictionary.Add throws on a
								/// second mapping for the same attribute.
								/// </summary>
								private IDictionary<string, PropertyMapping> PropertyMappings = new SortedDictionary<string, PropertyMapping>() ;

								/// <summary>
								/// The same mappings in document order, which fixes the column
								/// order of the header and of every row's values.
								/// </summary>
								private IList<PropertyMapping> OrderedPropertyMappings = new List<PropertyMapping>() ;

								/// <summary>
								/// 1-based item positions to skip; only the keys matter, so the
								/// values are left null.
								/// </summary>
								private IDictionary<int, string> ExcludeRows = new SortedDictionary<int, string> () ;

								#region API

								public override void ParseFromXml (XElement elm, Context context = null) 
												{
												#region ROOT

												XExtensions.VerifyName (elm, NS, XML_ELM_ROOT) ;

												#endregion

												#region <list-setup>

												XElement elm_listsetup = XExtensions.GetOptionalChild (elm, NS, XML_ELM_LIST_SETUP) ;
												if (elm_listsetup != null)
																{
																ListSetup.ParseFromXml (elm_listsetup) ;
																}

												#endregion

												#region <item-setup>

												XElement elm_itemsetup = XExtensions.GetOptionalChild (elm, NS, XML_ELM_ITEM_SETUP) ;
												if (elm_itemsetup != null)
																{
																ItemSetup.ParseFromXml (elm_itemsetup) ;
																}

												#endregion

												#region <list-property-map>

												XElement elm_listpropertymap = XExtensions.GetRequiredChild (elm, NS, XML_ELM_LIST_PROPERTY_MAP) ;
												// Each map element becomes one mapping, added to
												// both collections so that lookup and order stay in
												// step.
												elm_listpropertymap.Elements (((XNamespace) NS) + XML_ELM_PROPERTY_MAP).Apply (e => 
																{
																PropertyMapping mapping = new PropertyMapping (e) ;

																PropertyMappings.Add (mapping.Property, mapping) ;
																OrderedPropertyMappings.Add (mapping) ;
																}) ;

												#endregion

												#region <exclude-rows>

												XElement elm_excluderows = XExtensions.GetOptionalChild (elm, NS, XML_ELM_EXCLUDE_ROWS) ;
												if (elm_excluderows != null)
																{
																string value = elm_excluderows.Value ;
																if (value.isNotNullAndEmpty ())
																				{
																				// Example: "2,5" skips the second and fifth item
																				// elements; a repeated number makes Add throw.
																				string[] rows = value.SplitNoEmpty (',') ;
																				foreach (string r in rows)
																								{
																								int index = r.ParseRequiredValue_Int () ;

																								ExcludeRows.Add (index, null) ;
																								}
																				}
																}

												#endregion

												#region <datasource>

												XElement elm_datasourcewrapper = XExtensions.GetRequiredChild (elm, NS, XML_ELM_DATASOURCE_WRAPPER) ;
												// Only the first child of the wrapper is parsed as
												// the data source, using the context passed in.
												XElement elm_datasource = XExtensions.GetFirstChild(elm_datasourcewrapper) ;
												__DataSource = XmlElementParser.Parse(elm_datasource, context) ;

												#endregion
												}

								public override object ComputeData (Context context = null) 
												{
												// The VTable built from the selected root is
												// returned as an AValue.
												AValue retVal = ConvertXmlListToVTable(__DataSource.Select().Root) ;
												return retVal;
												}

								//
								// PRIVATE
								//

								private AValue ConvertXmlListToVTable (XElement elm)
												{
												//
												// headers
												//
												VTable retVal = new VTable() ;
												//
												// Xml Verify node list
												//
												XExtensions.VerifyName (elm, ListSetup.Namespace, ListSetup.Name) ;

												// Both the name and the label of a column come from
												// the mapping's Column; the type is stored as its
												// string form.
												foreach (PropertyMapping mapping in OrderedPropertyMappings)
																{
																string name = mapping.Column ;
																string label = mapping.Column ;
																AType type = mapping.Type ;

																VTableCol column = new VTableCol (name, label, type.ToString()) ;
																retVal.Header.Add(column) ;
																}

												//
												// loop through rows
												//
												int rowix = 1 ;
												// Only children that match the item setup are
												// visited and counted, so rowix numbers items, not
												// all child elements.
												foreach (XElement e_row in elm.Elements(((XNamespace) ItemSetup.Namespace) + ItemSetup.Name))
																{		
																// rowix advances for skipped items too, so
																// exclusions refer to source positions: with row 2
																// excluded, the third item still has number 3.
																if (!ExcludeRows.ContainsKey(rowix))
																				{
																				VTableRow row = new VTableRow() ;

																				foreach (PropertyMapping mapping in OrderedPropertyMappings)
																								{
																								XAttribute attribute = e_row.Attribute (mapping.Property) ;
																								if (attribute != null)
																												{
																												string strvalue = attribute.Value ;
																												AValue value = ValueStringParser.Run (strvalue, mapping.Type) ;
		
																												row.Value.Add(value) ;
																												}
																								else
																												{
																												// A missing attribute yields an undefined value
																												// rather than a skipped cell, so every row holds one
																												// value per header column.
																												row.Value.Add(AValue.Undef()) ;
																												}
																								}
																			
																				retVal.Rows.Add(row) ;
																				}
															
																		rowix++ ;
																		}

												return retVal ;
												}

								#endregion

								#region PRIVATE

								/// <summary>
								/// An element's namespace and local name; an empty namespace means
								/// an unqualified name.
								/// </summary>
								class TagSetup 
												{
												public string Name = string.Empty ;

												public string Namespace = string.Empty ;

												public TagSetup (string namespc, string name)
																{
																// Null inputs become empty strings, so names built
																// from these fields never contain null.
																this.Namespace = namespc.isNullOrEmpty() ? string.Empty : namespc ;
																this.Name = name.isNullOrEmpty() ? string.Empty : name ;
																}

												public void ParseFromXml(XElement elm)
																{
																// The namespace is optional and falls back to empty;
																// the name is required.
																this.Namespace = elm.ParseOptionalAttribute_String(null, "namespace", string.Empty) ;
																this.Name = elm.ParseRequiredAttribute_String(null, "name") ;
																}

												/// <summary>
												/// Inverse of ParseFromXml: the namespace attribute
												/// is written only when it is non-empty.
												/// </summary>
												public XElement UnparseToXml(string ns, string tag)
														{
																XElement retVal = new XElement(((XNamespace) ns) + tag) ;
																if (this.Namespace.isNotNullAndEmpty())
																				{
																				retVal.Add (new XAttribute("namespace", this.Namespace)) ;
																				}
																retVal.Add(new XAttribute("name", this.Name)) ;
																return retVal ;
														}

												}


								/// <summary>
								/// Links one item attribute (Property) to a table column and to the
								/// type its values are parsed as.
								/// </summary>
								class PropertyMapping
												{
												public string Property = string.Empty ;

												public string Column = string.Empty ;

												public AType Type = new TUndef () ;

												public PropertyMapping (XElement elm)
																{
																ParseFromXml (elm);
																}

												public void ParseFromXml (XElement elm)
																{
																Property = elm.ParseRequiredAttribute_String(null, "property");
																Column = elm.ParseRequiredAttribute_String(null, "column");
																// The type text is parsed into an AType, which
																// UnparseToXml writes back through ToString.
																Type = TypeStringParser.Run(elm.ParseRequiredAttribute_String(null, "type")) ;
																}

												public XElement UnparseToXml()
																{
																XElement retVal = new XElement(((XNamespace) DataSourceProvider.NS) + DataSourceProvider.XML_ELM_PROPERTY_MAP);
																retVal.Add(new XAttribute("property", this.Property)) ;
																retVal.Add(new XAttribute("column", this.Column)) ;
																retVal.Add(new XAttribute("type", Type.ToString())) ;
																
																return retVal ;
																}
												}


								private static string NS = "http://www.chartmaker.example/toolkit/charting/providers/data" ;

								private static string XML_ELM_ROOT = "data-source-provider" ;

								private static string XML_ELM_LIST_SETUP = "list-setup" ;

								private static string XML_ELM_ITEM_SETUP = "item-setup" ;

								private static string XML_ELM_LIST_PROPERTY_MAP = "mappings" ;

								private static string XML_ELM_PROPERTY_MAP = "map" ;

								private static string XML_ELM_EXCLUDE_ROWS = "exclude-rows" ;

								private static string XML_ELM_DATASOURCE_WRAPPER = "data-source" ;

								#endregion

								}
				}
