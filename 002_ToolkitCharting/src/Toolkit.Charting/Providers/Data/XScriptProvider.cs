/*
 * Chart data provider backed by an xScript program: ParseFromXml parses the whole element into a
 * program, and ComputeData evaluates it with the given context and returns the result.
 */
using System.Xml.Linq ;
using Toolkit.Core.Extensions ;
using Toolkit.Charting ;
using Toolkit.Charting.Providers ;
using Toolkit.Core.CodeGen;
using Toolkit.Scripting.xScript.Model ;
using Toolkit.Scripting.xScript.Engines ;
using Toolkit.Runtime.Values ;


namespace Toolkit.Charting.Providers.Data
				{
				public class XScriptProvider :
				AChartDataProvider
								{
								private EProg __Script ;

								#region API

								public override void ParseFromXml (XElement elm, Context context = null) 
												{
												__Script = ScriptXmlParser.Run(elm, context) ;
												}

								public override object ComputeData (Context context = null) 
												{
												AValue retVal = ScriptEvaluator.Run (__Script, context);
												return retVal;
												}

								#endregion
								}
				}
