/*
 * Keeps the default values for UI forms, looked up by component name, then form name, then
 * parameter name. The first CreateInstance call loads a template XML file one folder above the
 * module folder. It then overlays values from a recorded XML file in the module folder, but only
 * for component, form and parameter entries the template already defines. GetUIConfigInfoByName
 * returns the stored dictionary itself, so changes made by callers change the shared state.
 * SaveUIConfigInfo writes the whole map back as the recorded file in an Objects/Object/Form/Param
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CommonToolUnit;

namespace IxroBex.ShowDialog
{
    /// <summary>
    /// 参数名-值对
    /// </summary>
    public struct stFormDefaultParam
    {
        /// <summary>
        /// 界面取值的名称
        /// </summary>
        public string m_strFromName;
        /// <summary>
        /// 界面名与属性名的映射表
        /// </summary>
        public Dictionary<string, string> m_mapDefaultParam;

        /// <summary>
        /// The struct holds a reference to its dictionary, so copies of the struct, such as the
        /// foreach variable in GetUIConfigInfoByName, share the same dictionary that is stored in
        /// the list.
        /// </summary>
        public stFormDefaultParam(string strFromName)
        {
            m_strFromName = strFromName;
            m_mapDefaultParam = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// 钢筋的默认参数管理器
    /// </summary>
    class CDefaultParametersMgr
    {
        /// <summary>
        /// Maps a component name to its forms, in template order; if two forms share a name,
        /// lookups only ever reach the first.
        /// </summary>
        private Dictionary<string, List<stFormDefaultParam>> m_MapWholeConfigInfo;

        #region 构造函数及全局访问方法
        /// <summary>
        /// 单键模式，提供一个全局访问方法
        /// </summary>
        private static CDefaultParametersMgr _instance;

        /// <summary>
        /// 创建一个类成员对象
        /// </summary>
        /// <returns></returns>
        public static CDefaultParametersMgr CreateInstance()
        {
            // The first call does all file loading inside the constructor; later calls return the
            // same instance without reading the files again.
            if (_instance == null)
            {
                _instance = new CDefaultParametersMgr();
            }
            return _instance;
        }

        #endregion

        #region 公共接口
        /// <summary>
        /// 获取某个界面用于初始化UI的配置参数哈希表
        /// </summary>
        /// <param name="strCompName">构件的名字</param>
        /// <param name="strFromName">窗体的名字</param>
        /// <returns>返回用于初始化UI的属性列表，如果没有获取到，返回null值</returns>
        public Dictionary<string, string> GetUIConfigInfoByName(string strCompName, string strFromName)
        {
            // Returns null when either the component or the form is unknown. Otherwise it returns
            // the stored dictionary, so writing into it is how a form records values for the next
            // save.
            if (m_MapWholeConfigInfo != null && m_MapWholeConfigInfo.ContainsKey(strCompName))
            {
                foreach (stFormDefaultParam eachForm in this.m_MapWholeConfigInfo[strCompName])
                {
                    if (strFromName == eachForm.m_strFromName)
                    {
                        return eachForm.m_mapDefaultParam;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 保存用户的参数修改
        /// </summary>
        public void SaveUIConfigInfo()
        {
            // Nothing is written when the map is empty, for example when the template failed to
            // load, so an existing recorded file is left as it is.
            if (m_MapWholeConfigInfo == null || 0 == m_MapWholeConfigInfo.Count)
            {
                return;
            }

            string modulePath = CommonTools.GetFolderPath();
            string rebarRecordedFilePath = modulePath + "UIParamRecorded.xml";

            // The old file is deleted before writing, and GenerateXMLFile swallows its own
            // exceptions, so a failed write leaves no recorded file behind.
            if (File.Exists(rebarRecordedFilePath))
                File.Delete(rebarRecordedFilePath);
            this.GenerateXMLFile(rebarRecordedFilePath);
        }
        #endregion

        #region 内部函数

        private CDefaultParametersMgr()
        {
            // The template must load first: it creates the map, and the recorded file can only
            // overwrite keys the template created. In the reverse order InitUITemplateParamInfo
            // would replace the map and discard the recorded values.
            this.InitUITemplateParamInfo();
            this.ResumeRecordedUIParamInfo();
        }

        /// <summary>
        /// 初始化UI界面的参数信息
        /// </summary>
        private void InitUITemplateParamInfo()
        {
            this.m_MapWholeConfigInfo = new Dictionary<string, List<stFormDefaultParam>>();

            string modulePath = CommonTools.GetFolderPath();
            // The template path appends "..", a separator and the file name to the module folder
            // string, so the template is read from one level above the module folder.
            string configFilePath = modulePath + @".." + Path.DirectorySeparatorChar + "UIParamTemplate.xml";
            this.GetXMLInformation(configFilePath);
        }


        /// <summary>
        /// 初始化用户记录的参数信息
        /// </summary>
        private void ResumeRecordedUIParamInfo()
        {
            string modulePath = CommonTools.GetFolderPath();
            string rebarRecordedFilePath = modulePath + "UIParamRecorded.xml";
            if (!File.Exists(rebarRecordedFilePath))
            {
                return;
            }
            try
            {
                //读取XML文件
                XmlDocument xmlDoc = new XmlDocument();
                // A null XmlResolver stops XmlDocument from fetching external DTDs or entities
                // while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(rebarRecordedFilePath);

                //筛选出界面对象并循环读取界面对象下的所有界面
                XmlNodeList compNodes = xmlDoc.SelectNodes("/Objects/Object");
                if (compNodes == null)
                {
                    return;
                }

                // Recorded components, forms or parameters that the template does not define are
                // ignored, so entries removed from the template disappear from the file at the
                // next save.
                foreach (XmlNode eachCompNode in compNodes)
                {
                    if (eachCompNode.HasChildNodes)
                    {
                        XmlNodeList formNodes = eachCompNode.ChildNodes;
                        foreach (XmlNode eachFormNode in formNodes)
                        {
                            if (eachFormNode.HasChildNodes)
                            {
                                // Indexing Attributes by a missing name yields null, and reading
                                // Value from it throws. The empty catch below then ends the load,
                                // keeping the values already applied.
                                string strCompName = eachCompNode.Attributes["Name"].Value;
                                string strFormName = eachFormNode.Attributes["Name"].Value;
                                Dictionary<string, string> mapFormParam = this.GetUIConfigInfoByName(strCompName, strFormName);
                                if (mapFormParam == null)
                                {
                                    continue;
                                }

                                XmlNodeList paramNodes = eachFormNode.ChildNodes;
                                foreach (XmlNode eachParamNode in paramNodes)
                                {
                                    string strParamName = eachParamNode.Attributes["Name"].Value;
                                    string strParamValue = eachParamNode.Attributes["Value"].Value;

                                    if (mapFormParam.ContainsKey(strParamName))
                                    {
                                        if (strParamValue != mapFormParam[strParamName])
                                        {
                                            mapFormParam[strParamName] = strParamValue;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                return;

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 读取XML文件中的表格信息
        /// </summary>
        /// <param name="xmlFilePath">需要读取的XML文件所在的路径</param>
        private void GetXMLInformation(string xmlFilePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFilePath);

                //筛选出界面对象并循环读取界面对象下的所有界面
                XmlNode rootNode = doc.SelectSingleNode(@"Objects");
                // If there is no Objects node, rootNode is null, the exception is swallowed, and
                // the map stays empty.
                XmlNodeList compNodes = rootNode.ChildNodes;
                foreach (XmlNode eachCompNode in compNodes)
                {
                    string strCompName = "";
                    List<stFormDefaultParam> listFormParams = new List<stFormDefaultParam>();
                    #region 读取构件类型
                    XmlAttributeCollection attrNames = eachCompNode.Attributes;
                    // A node without a Name attribute leaves strCompName empty. Its forms are not
                    // read, but it is still added below with an empty form list under the key "".
                    foreach (XmlAttribute attrTemp in attrNames)
                    {
                        if ("Name" == attrTemp.Name)
                        {
                            strCompName = attrTemp.Value;
                            break;
                        }
                    }
                    #endregion
                    if (eachCompNode.HasChildNodes && "" != strCompName)
                    {
                        XmlNodeList formNodes = eachCompNode.ChildNodes;
                        foreach (XmlNode eachFormNode in formNodes)
                        {
                            // A fresh struct and dictionary are made for each form node, so forms
                            // never share parameter maps.
                            stFormDefaultParam formParam = new stFormDefaultParam("");

                            #region 根据窗体的名字来读取配置信息
                            XmlAttributeCollection attrFormNames = eachFormNode.Attributes;
                            foreach (XmlAttribute attrTemp in attrFormNames)
                            {
                                if ("Name" == attrTemp.Name)
                                {
                                    formParam.m_strFromName = attrTemp.Value;
                                    break;
                                }
                            }
                            #endregion

                            // Forms without a Name or without children are left out of the list
                            // entirely.
                            if (eachFormNode.HasChildNodes && "" != formParam.m_strFromName)
                            {
                                XmlNodeList formContents = eachFormNode.ChildNodes;
                                foreach (XmlNode eachFormContent in formContents)
                                {
                                    string strParamName = "";
                                    string strParamValue = "";
                                    XmlAttributeCollection attrParam = eachFormContent.Attributes;
                                    // A missing Name or Value attribute becomes an empty string.
                                    // Any child that is not an element, such as an XML comment,
                                    // has null Attributes, which throws and ends the load through
                                    // the empty catch.
                                    foreach (XmlAttribute attrTemp in attrParam)
                                    {
                                        if ("Name" == attrTemp.Name)
                                        {
                                            strParamName = attrTemp.Value;
                                        }
                                        else if ("Value" == attrTemp.Name)
                                        {
                                            strParamValue = attrTemp.Value;
                                        }
                                    }
                                    // When a parameter name repeats within a form, the first value
                                    // in the template is kept.
                                    if (!formParam.m_mapDefaultParam.ContainsKey(strParamName))
                                    {
                                        formParam.m_mapDefaultParam.Add(strParamName, strParamValue);
                                    }
                                }
                                listFormParams.Add(formParam);
                            }
                        }
                    }
                    // For a repeated component name the first one in the template wins, and the
                    // rest of the template is still read.
                    if (!this.m_MapWholeConfigInfo.ContainsKey(strCompName))
                    {
                        this.m_MapWholeConfigInfo.Add(strCompName, listFormParams);
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 把xml的参数代码保存至XML文件中
        /// </summary>
        /// <param name="xmlFilePath">保存xml文件的文件夹</param>
        private void GenerateXMLFile(string xmlFilePath)
        {
            try
            {
                // The element and attribute names written here (Object, Form, Param, Name, Value)
                // match what ResumeRecordedUIParamInfo reads back through /Objects/Object.
                if (m_MapWholeConfigInfo == null || 0 == m_MapWholeConfigInfo.Count)
                {
                    return;
                }

                XmlDocument doc = new XmlDocument();
                XmlElement elemRoot = doc.CreateElement(@"Objects");
                doc.AppendChild(elemRoot);

                foreach (var compInfo in m_MapWholeConfigInfo)
                {
                    XmlElement elemComp = doc.CreateElement(@"Object");
                    elemComp.SetAttribute("Name", compInfo.Key);
                    elemRoot.AppendChild(elemComp);

                    foreach (var formConfigInfo in compInfo.Value)
                    {
                        //创建一个窗体子节点
                        XmlElement elemForm = doc.CreateElement(@"Form");
                        elemForm.SetAttribute("Name", formConfigInfo.m_strFromName);
                        elemComp.AppendChild(elemForm);

                        foreach (var eachParamName in formConfigInfo.m_mapDefaultParam)
                        {
                            //创建一个参数子节点
                            XmlElement elemParam = doc.CreateElement(@"Param");
                            //设置属性
                            elemParam.SetAttribute("Name", eachParamName.Key);
                            elemParam.SetAttribute("Value", eachParamName.Value);
                            elemForm.AppendChild(elemParam);
                        }
                    }
                }

                // Any failure while building or saving the file is swallowed, so callers get no
                // signal that nothing was written.
                doc.Save(xmlFilePath);
            }
            catch (Exception)
            {
            }
        }

        private void ModifyXmlInformation(string xmlFilePath)
        {
        }
        #endregion
    }
}
