/*
 * Applies localized resources embedded in the object's assembly to the object itself and to the
 * objects held in its fields. It picks the resource file for the current thread culture, or else
 * the neutral one. Each field's object is named by its Name property, else by a property returning
 * the same instance, else by the field name, and resources are applied under that name, including
 * indexed list entries. Layout is suspended on the object and on child controls holding controls
 * while this runs, then resumed. Every exception is swallowed, so a failure leaves the object
 * partly localized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ldr
{
    public class Localizer
    {
        public static void load_resources(object d)
        {
            try
            {
                if (d is Control)
                {
                    ((Control)d).SuspendLayout();
                }
                try
                {
                    Type c_obj = d.GetType();
                    MethodInfo m_inf = null;
                    CultureInfo cultInfo = Thread.CurrentThread.CurrentCulture;

                    // Example: type Ns.MainForm under culture ru-RU looks for
                    // "Ns.MainForm.ru-RU.resources", then "Ns.MainForm.resources". With neither
                    // embedded the method returns unchanged, and the finally block still resumes
                    // layout.
                    string res_name = c_obj.FullName + "." + cultInfo.Name + ".resources";
                    Stream res_stream = c_obj.Assembly.GetManifestResourceStream(res_name);
                    if (res_stream == null)
                    {
                        res_stream = c_obj.Assembly.GetManifestResourceStream(c_obj.FullName + ".resources");
                    }

                    if (res_stream == null)
                        return;

                    ResourceSet resSet = new ResourceSet(res_stream);
                    IDictionaryEnumerator resEnum = resSet.GetEnumerator();
                    // The hashtable only answers whether a key exists; the values are read again
                    // through the ComponentResourceManager.
                    Hashtable resHash = new Hashtable();

                    while (resEnum.MoveNext())
                    {
                        resHash.Add(resEnum.Key, resEnum.Value);
                    }
                    // The keys are copied, so the set and its stream are closed here.
                    resSet.Close();

                    if (resHash.Count == 0)
                        return;

                    FieldInfo[] f_info = null;

                    // For components, the fields of every class from the object's type up to, but
                    // not including, Component are gathered in two passes. The first pass counts
                    // them to size the array and the second fills it. Other objects use only the
                    // fields declared on their own type.
                    if (d is System.ComponentModel.Component)
                    {
                        int count = 0;
                        System.Type pt = c_obj;
                        while (pt != null)
                        {
                            FieldInfo[] p_info = pt.GetFields((BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public));
                            count += p_info.Length;
                            pt = pt.BaseType;
                            if (pt == typeof(System.ComponentModel.Component))
                                break;
                        }
                        f_info = new FieldInfo[count];

                        pt = c_obj;
                        count = 0;
                        while (pt != null)
                        {
                            FieldInfo[] p_info = pt.GetFields((BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public));
                            for (int df = 0; df < p_info.Length; df++)
                            {
                                f_info[count] = p_info[df];
                                count++;
                            }
                            pt = pt.BaseType;
                            if (pt == typeof(System.ComponentModel.Component))
                                break;
                        }
                    }
                    else
                    {
                        f_info = c_obj.GetFields((BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public));
                    }

                    for (int i = 0; i < f_info.Length; i++)
                    {
                        FieldInfo p_info = f_info[i];
                        // Child controls that have children of their own get their layout
                        // suspended before resources are applied. The same set is resumed in
                        // reverse order further down.
                        if (p_info.FieldType.IsClass)
                        {
                            object res = p_info.GetValue(d);
                            if (res != null && res is System.Windows.Forms.Control)
                            {
                                Control ctl = (Control)res;
                                if (ctl.Controls.Count > 0)
                                {
                                    ctl.SuspendLayout();
                                }
                            }
                        }
                    }

                    ComponentResourceManager rm = new ComponentResourceManager(c_obj);

                    for (int i = 0; i < f_info.Length; i++)
                    {
                        FieldInfo p_info = f_info[i];
                        // Value-type fields and fields marked NonSerialized are skipped.
                        if (p_info.IsNotSerialized || !p_info.FieldType.IsClass)
                            continue;

                        object res = p_info.GetValue(d);

                        if (res != null)
                        {
                            // The name becomes the resource key prefix, so "button1" matches keys
                            // like "button1.Text".
                            PropertyInfo pix = res.GetType().GetProperty("Name", typeof(string));

                            string name = null;

                            if (pix != null)
                            {
                                try
                                {
                                    name = (string)pix.GetValue(res, null);
                                }
                                catch { }
                            }

                            // Without a Name, the name comes from a declared property of the
                            // object whose parameterless getter returns exactly the field's type
                            // and yields the same instance.
                            if (name == null || name == "")
                            {
                                PropertyInfo[] bi = c_obj.GetProperties((BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));

                                for (int x = 0; x < bi.Length; x++)
                                {
                                    m_inf = bi[x].GetGetMethod(true);

                                    if (m_inf == null)
                                        continue;

                                    if (m_inf.ReturnType != res.GetType())
                                        continue;

                                    if (m_inf.GetParameters().Length != 0)
                                        continue;

                                    object ob = m_inf.Invoke(d, null);
                                    if (ob == res)
                                    {
                                        name = bi[x].Name;
                                        break;
                                    }
                                }
                            }

                            // The field name is the last fallback.
                            if (name == null || name == "")
                            {
                                name = p_info.Name;
                            }

                            if (name != null && name != "")
                            {
                                rm.ApplyResources(res, name);

                                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(res);
                                // Content-serialized list properties take their items from keys
                                // that append the index from the second item onward. For name
                                // "comboBox1" and property "Items", the keys read are
                                // "comboBox1.Items", "comboBox1.Items1", "comboBox1.Items2" and so
                                // on. A missing key leaves that item unchanged, and a failed
                                // assignment is ignored.
                                for (int x = 0; x < props.Count; x++)
                                {
                                    PropertyDescriptor pd = props[x];
                                    if (pd.SerializationVisibility == DesignerSerializationVisibility.Content)
                                    {
                                        object ob = pd.GetValue(res);
                                        if (ob is IList)
                                        {
                                            for (int y = 0; y < ((IList)ob).Count; y++)
                                            {
                                                string sr = name + '.' + pd.Name;
                                                if (y > 0) sr += y.ToString();
                                                if (resHash.ContainsKey(sr))
                                                {
                                                    object ql = rm.GetObject(sr);
                                                    try
                                                    {
                                                        ((IList)ob)[y] = ql;
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    try
                    {
                        // Resources under "$this" belong to the object itself. A failure here is
                        // ignored so the remaining steps still run.
                        rm.ApplyResources(d, "$this");
                    }
                    catch { }
                    // An AutoScaleDimensions entry stored as a Size is converted to SizeF before
                    // it is set on the ContainerControl.
                    if (resHash.ContainsKey("$this.AutoScaleDimensions"))
                    {
                        object re = rm.GetObject("$this.AutoScaleDimensions");
                        if (re is Size)
                            ((ContainerControl)d).AutoScaleDimensions = new SizeF(((Size)re).Width, ((Size)re).Height);
                    }

                    // Resumed in reverse field order, each with PerformLayout, so the suspended
                    // children lay out using their new values.
                    for (int i = (f_info.Length - 1); i >= 0; i--)
                    {
                        FieldInfo p_info = f_info[i];
                        if (p_info.FieldType.IsClass)
                        {
                            object res = p_info.GetValue(d);
                            if (res != null && res is System.Windows.Forms.Control)
                            {
                                Control ctl = (Control)res;
                                if (ctl.Controls.Count > 0)
                                {
                                    ctl.ResumeLayout(false);
                                    ctl.PerformLayout();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The object's own layout resumes without an immediate layout pass; this also
                    // runs on the early returns above.
                    if (d is System.Windows.Forms.Control)
                    {
                        ((System.Windows.Forms.Control)d).ResumeLayout(false);
                    }
                }
            }
            catch { }
        }
    }
}
