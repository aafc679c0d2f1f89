using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// Controls configured from their XML layout node (CXMLConfigEx and the CControlCfg_*
    /// classes) and dumping their layout back.
    /// </summary>
    public class CConfigTests
    {
        private static CXMLConfigEx Node(string i_sXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(i_sXml);
            return new CXMLConfigEx(xmlDocument.DocumentElement);
        }

        private static string Attributes(XmlNode i_xmlNode)
        {
            string sText = "";
            foreach (XmlAttribute xmlAttribute in i_xmlNode.Attributes)
            {
                sText += xmlAttribute.Name + "=" + xmlAttribute.Value + " ";
            }
            return sText.Trim();
        }

        [Fact]
        public void Button_Configure_TakesTheAttributesGiven_AndKeepsCurrentValuesForMissingOrBadOnes()
        {
            using (CButton btnGo = new CButton())
            {
                btnGo.Name = "btnGo";
                btnGo.Text = "Old";
                btnGo.Bounds = new Rectangle(5, 6, 80, 25);
                IConfigurableControl oConfigurable = btnGo;

                oConfigurable.Configure(Node("<control x='30' width='wide' label='Go' enabled='false' />"));

                Assert.Equal(new Rectangle(30, 6, 80, 25), btnGo.Bounds);
                Assert.Equal("Go", btnGo.Text);
                Assert.False(btnGo.Enabled);
                XmlDocument xmlDump = oConfigurable.GetConfiguartion();
                Assert.Equal("name=btnGo enabled=False visible=True description= x=30 y=6 width=80 height=25 label=Go",
                    Attributes(xmlDump.DocumentElement));

                using (CButton btnCopy = new CButton())
                {
                    ((IConfigurableControl)btnCopy).Configure(new CXMLConfigEx(xmlDump.DocumentElement));
                    Assert.Equal(btnGo.Bounds, btnCopy.Bounds);
                    Assert.Equal("Go", btnCopy.Text);
                    Assert.False(btnCopy.Enabled);
                }
            }
        }

        [Fact]
        public void Grid_Configure_AppliesColumnNodesAndSort_AndDumpsThemBack()
        {
            using (Form frmForm = new Form())
            {
                CControlsOnFormTests.CDataSource oSource = new CControlsOnFormTests.CDataSource();
                DataTable dtList = CControlsOnFormTests.AddTable(oSource, "LIST", "beta", "alpha", "gamma");
                dtList.Columns.Add("ID", typeof(int));
                CDataGrid dgrGrid = CControlsOnFormTests.NewGrid(frmForm, "LIST");
                foreach (string sColumn in new[] { "ID", "NAME" })
                {
                    dgrGrid.SetColumnStyle(sColumn, sColumn, "", 50, false, false, true, HorizontalAlignment.Left,
                        CDataGridTableStyleEx.EDataGridColumnType.eText, "LIST", sColumn, false, null, false, "", "");
                }
                dgrGrid.ApplyColumnStyles();
                dgrGrid.Bind(oSource);

                dgrGrid.Configure(Node("<control sortExpression='NAME DESC'>"
                    + "<column name='NAME' width='150' label='Label' index='0' align='Right' />"
                    + "<column name='MISSING' width='10' /><column width='10' /></control>"));

                Assert.Equal("gamma", dgrGrid.p_drCurrentRow["NAME"]);
                XmlNodeList xmlColumns = dgrGrid.GetConfiguartion().DocumentElement.SelectNodes("column");
                Assert.Equal(2, xmlColumns.Count);
                Assert.Equal("name=NAME enabled=True visible=True width=150 nullText= index=0 align=Right label=Label. dictionaryObligatory=False",
                    Attributes(xmlColumns[0]));
                Assert.Equal("name=ID enabled=True visible=True width=50 nullText= index=1 align=Left label=ID dictionaryObligatory=False",
                    Attributes(xmlColumns[1]));
            }
        }
    }
}
