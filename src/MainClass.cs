/*
 * Loads the plugin's menu when the host starts it and gates each command behind a machine-bound,
 * time-limited registration kept in the current user's registry. Each command method first calls
 * Verify, which reads the encrypted record under HKCU Software\CADplugins\Register.INI and checks
 * its age against the allowed days. When there is no record, or the record has expired, Verify
 * falls back to AddRecord to prompt for a code. AddRecord derives a machine code from the
 * processor ID, accepts a code only if its embedded machine code matches, and writes a new
 * encrypted record. The instance field num carries the outcome, and a command opens its form or
 * runs its tool only when num is 1.
 */
using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;

using GrxCAD.EditorInput;
using GrxCAD.ApplicationServices;
using GrxCAD.Runtime;
using Microsoft.Win32;

using System.Text;
using System.Windows.Forms;
using Application = GrxCAD.ApplicationServices.Application;

namespace MireBex
{
    /// <summary>
    /// Implements IExtensionApplication, so the host calls Initialize on load and Terminate on
    /// unload; methods marked CommandMethod become drawing commands.
    /// </summary>
    public class MainClass : IExtensionApplication
    {
        #region 用于插件控制
        /// <summary>
        /// Registration outcome checked by every command. 1 lets it run, 0 is set when the stored
        /// record has expired, and -1 when the entered code is empty or rejected. It starts at 1,
        /// and a successful AddRecord does not change it.
        /// </summary>
        public int num = 1;
        public static int FormNumber = 0;
        /// <summary>
        /// Static, so it holds one value for the whole process. PLError and PLOverlap open the same
        /// PLError_Overlay form type and differ only in the value they set here first.
        /// </summary>
        public static string Flag = "";
        public int slf_flag = 0;//自相交控制变量
        #endregion
        public void Initialize()
        {
            // Builds and inserts the popup menu when the assembly is loaded; its items run the
            // commands defined below.
            Menus hmenu = new Menus();
            hmenu.AddMenu();
        }

        public void Terminate()
        {

        }
        #region 加密逻辑 

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="str">被加密的字符串</param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        private static string Encrypt(string str, string key)
        {
            // DES with the provider defaults (CBC mode, PKCS7 padding). The same ASCII key bytes
            // serve as both key and IV, so the key must be exactly 8 ASCII characters or setting
            // Key throws. Equal inputs always give equal outputs, which AddRecord relies on when
            // it compares ciphertexts.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();//实例化加/解密类对象 
            // Uses the system default code page, and Decrypt decodes with the same encoding.
            byte[] inputByteArray = Encoding.Default.GetBytes(str);//定义字节数组，用来存储要加密的字符串【需引入system.Text】 
            des.Key = Encoding.ASCII.GetBytes(key);//设置密钥，密钥要求为8位，【需引入system.Text】 
            des.IV = Encoding.ASCII.GetBytes(key);//设置向量         
            var ms = new MemoryStream(); //实例化内存流对象     
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);//实例化加密流对象
            cs.Write(inputByteArray, 0, inputByteArray.Length);//将字节数组中的数据写入加密流
            // Writes the final padded block; without it the last partial block would be missing
            // from ms.
            cs.FlushFinalBlock();   //释放加密流
            // Base64 uses only letters, digits, '+', '/' and '=', never a backslash, so the result
            // can serve directly as a single registry subkey name.
            var str2 = Convert.ToBase64String(ms.ToArray());
            return str2;//返回加密后的字符串
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="pToDecrypt">被解密的字符串</param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        private static string Decrypt(string pToDecrypt, string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider(); //实例化加/解密类对象   
            // Input that is not valid Base64 throws FormatException, and a key mismatch usually
            // ends in a CryptographicException on padding, so malformed codes surface as
            // exceptions.
            byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);//定义字节数组，用来存储要解密的字符串 【需引入system.Text】
            des.Key = Encoding.ASCII.GetBytes(key); //设置密钥，密钥要求为8位，【需引入system.Text】        
            des.IV = Encoding.ASCII.GetBytes(key);//设置向量   
            var ms = new MemoryStream();//实例化内存流对象    
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);//实例化解密流对象
            cs.Write(inputByteArray, 0, inputByteArray.Length);//将字节数组中的数据写入解密流
            cs.FlushFinalBlock();   //释放解密流
            return Encoding.Default.GetString(ms.ToArray());    //返回解密后的字符串  
        }
        #endregion

        #region 添加注册表
        /// <summary>
        /// 添加记录
        /// </summary>
        private void AddRecord()
        {
            //获取处理器id
            string m_strCode = null;
            // Only the first processor instance returned is used. If none is returned, strid stays
            // null and GetBytes throws.
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            string strid = null;
            foreach (ManagementObject mo in moc)
            {
                strid = mo.Properties["ProcessorId"].Value.ToString();//处理器ID
                break;
            }
            byte[] btArray = System.Text.Encoding.Default.GetBytes(strid);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] strHash = md5.ComputeHash(btArray);
            for (int i = 0; i < strHash.Length; i++)
            {
                // Each hash byte is written as lowercase hex without zero padding, so the machine
                // code is 16 to 32 characters long. For example, bytes 0x0A, 0xFF give "aff", not
                // "0aff", and an issued code must match this exact text.
                m_strCode += strHash[i].ToString("x");
            }

            Document dwg = Application.DocumentManager.MdiActiveDocument;
            Editor edt = dwg.Editor;
            PromptStringOptions pso = new PromptStringOptions("机器码:" + m_strCode + "\n" + "输入注册码:");
            pso.AllowSpaces = true;
            // An empty default means pressing Enter returns an empty string, which the check below
            // treats as giving up.
            pso.UseDefaultValue = true;
            pso.DefaultValue = "";
            //根据机器码(strCode)，获取加密后的字符串（encrypted）
            string encrypted = Encrypt(m_strCode, "CHANGEME");
            //读入填写的注册码（global_code）
            string global_code = edt.GetString(pso).StringResult;

            // Empty input aborts registration with num set to -1, so the calling command does not
            // run.
            if (global_code == "")
            {
                num = -1;
                return;
            }

            //global_code= 解密（注册码）
            string decode_global_code = Decrypt(global_code, "CHANGEME");
            //code= 注册码的code
            string code = decode_global_code.Split(',')[0];
            //encrypted_global_code = 加密（code）
            string encrypted_global_code = Encrypt(code, "CHANGEME");
            //设置值 day
            string day = decode_global_code.Split(',')[1];
            // The decrypted code must have the form "machinecode,days"; a value without a comma
            // makes the Split index above throw. The machine code part is re-encrypted and
            // compared with the encrypted local code, and because encryption is deterministic this
            // equals comparing the plain strings. Example: decrypted "aff,30" on a machine whose
            // code is "aff" passes and grants 30 days.
            if (encrypted_global_code == encrypted)
            {
                //获取当前系统日期
                string code_now = DateTime.Now.ToString().Trim();
                //当前日期加密
                code_now = code_now + "," + day;
                // The record is "time,days" in encrypted form. The time uses the current culture's
                // DateTime.ToString format, which Verify later reads back with DateTime.Parse
                // under the culture in effect then.
                string code_now_encrypted = Encrypt(code_now, "CHANGEME");//加密代码

                //打开注册表
                RegistryKey reg = Registry.CurrentUser;
                // Opens HKCU\Software writable. CreateSubKey opens a key that already exists, so
                // repeated registrations reuse the same CADplugins\Register.INI path.
                RegistryKey software = reg.OpenSubKey("Software", true);
                RegistryKey fortest = software.CreateSubKey("CADplugins");
                RegistryKey aimdir = fortest.CreateSubKey("Register.INI");
                // The record is the subkey's name itself, not a value. Verify calls AddRecord only
                // when no subkey exists or after deleting them all, so this is the single record
                // read next time.
                aimdir.CreateSubKey(code_now_encrypted);
                MessageBox.Show("注册成功！");
            }
            else
            {
                MessageBox.Show("注册失败！" + "\n zcm_encrypted =" + encrypted_global_code.ToString() + '\n' + "encrypted=" + encrypted.ToString() + '\n' + "zcm=" + code.ToString() + '\n' + "jm=" + decode_global_code.ToString());
                MessageBox.Show("注册失败！");
                // A mismatch leaves the registry untouched and sets num to -1, so the calling
                // command stops.
                num = -1;
                return;
            }
        }
        #endregion
        #region 验证

        /// <summary>
        /// 验证
        /// </summary>
        public void Verify()
        {
            // 读取注册表
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true).CreateSubKey("CADplugins").CreateSubKey("Register.INI");
            // The key path is opened or created on every call. "SOFTWARE" and "Software" name the
            // same key because registry names are case-insensitive. No subkey means no
            // registration yet, so the user is prompted.
            if (regKey.SubKeyCount == 0)
            {
                AddRecord();
            }
            else
            {
                //注册码
                string[] subKeyNames = regKey.GetSubKeyNames();
                // Only the first subkey name is read as the record.
                string code_acq = subKeyNames[0];
                //代码
                string code = Decrypt(code_acq, "CHANGEME");
                //日期
                string today_code = code.Split(',')[0];
                //天数
                int day = Convert.ToInt32(code.Split(',')[1]);
                //计算时间差
                TimeSpan span = DateTime.Now - DateTime.Parse(today_code);
                // span.Days counts whole days, truncated toward zero. Example: with 30 days
                // allowed, 31.5 elapsed days gives Days 31 and expires, while 30.9 days gives 30
                // and still passes. A clock earlier than the stored time by at least a full day
                // gives a negative value and also expires.
                if (span.Days > day || span.Days < 0)
                {
                    MessageBox.Show("超出有效期，请重新注册！");
                    // num stays 0 through re-registration. AddRecord sets -1 on failure and leaves
                    // 0 on success, so even a successful renewal does not run the current command.
                    num = 0;
                    // All old records are deleted first, so the one AddRecord writes is the only
                    // subkey left.
                    foreach (string subKeyName in regKey.GetSubKeyNames())
                    {
                        regKey.DeleteSubKey(subKeyName);
                    }
                    AddRecord();
                }

                else
                    num = 1;
            }
        }
        #endregion

        #region 插件功能
        #region PLError
        [CommandMethod("PLError")]
        public void PLError()
        {
            // Every command follows this pattern: Verify may prompt for registration, and the tool
            // opens only if num is 1 afterwards. The form is shown modeless, so the method returns
            // while it stays open.
            Verify();
            if (num == 1)
            {
                // Set before the form is created; PLOverlap opens the same form type with a
                // different value.
                Flag = "PLError";
                PLError_Overlay form = new PLError_Overlay();
                form.Show();
            }
        }
        #endregion
        #region PLOverlap
        [CommandMethod("PLOverlap")]
        public void PLOverlap()
        {
            Verify();
            if (num == 1)
            {
                Flag = "PLOverlap";
                PLError_Overlay form = new PLError_Overlay();
                form.Show();
            }
        }
        #endregion
        #region FeaatureOverlap
        [CommandMethod("FeaatureOverlap")]
        public void FeaatureOverlap()
        {
            Verify();
            if (num == 1)
            {
                Scale frm = new Scale();
                frm.Show();
            }
        }
        #endregion
        #region SheetMap
        [CommandMethod("SheetMap")]
        public void SheetMap()
        {
            Verify();
            if (num == 1)
            {
                TKInfo frm = new TKInfo();
                frm.Show();
            }
        }
        #endregion

        #region BATChange
        [CommandMethod("BATChange")]
        public void BATChange()
        {
            Verify();
            if (num == 1)
            {
                Chaginfos frm = new Chaginfos();
                frm.Show();
            }
        }
        #endregion
        #region PointCheck
        /// <summary>
        /// The command name PtCheck differs from the method name, and menu macros must use the
        /// command name.
        /// </summary>
        [CommandMethod("PtCheck")]
        public void PointCheck()
        {
            Verify();
            if (num == 1)
            {
                PtCheck frm = new PtCheck();
                frm.Show();
            }
        }
        #endregion

        #region Hierarchy
        [CommandMethod("Hierarchy")]
        public void Hierarchy()
        {
            Verify();
            if (num == 1)
            {
                Hierak frm = new Hierak();
                frm.Show();
            }
        }
        #endregion
        #region CLCheck
        [CommandMethod("CLCheck")]
        public void CLCheck()
        {
            Verify();
            if (num == 1)
            {
                CheckL frm = new CheckL();
                frm.Show();
            }
        }
        #endregion

        #region Connect
        [CommandMethod("Connect")]
        public void Connect()
        {
            Verify();
            if (num == 1)
            {
                Flag = "Connect";
                Connect connect = new Connect();
                // Runs the joining tool directly, without a form.
                connect.joinplline();
            }
        }
        #endregion
        #region EleRd
        [CommandMethod("EleRd")]
        public void EleRd()
        {
            Verify();
            if (num == 1)
            {
                // Sets the same Flag value as the Connect command.
                Flag="Connect";
                EleRd eleround = new EleRd();
                eleround.Show();
            }
        }
        #endregion
        #region SelfIntersect
        [CommandMethod("SelfIntersect")]
        public void SelfIntersect()
        {
            Verify();
            if (num == 1)
            {
                // SelfIntersect and EachIntersect open the same Conn form type and differ only in
                // Flag.
                Flag = "SelfIntersect";
                Conn cnn = new Conn();
                cnn.Show();
            }
        }
        #endregion
        #region EachIntersect
        [CommandMethod("EachIntersect")]
        public void EachIntersect()
        {
            Verify();
            if (num == 1)
            {
                Flag = "EachIntersect";
                Conn cnn = new Conn();
                cnn.Show();
            }
        }
        #endregion

        #region 节点提取
        /// <summary>
        /// Opens the decimal-places dialog; PicPts runs the point extraction when its OK button is
        /// pressed.
        /// </summary>
        [CommandMethod("pickupPoint")]
        public void pickupP()
        {
            Verify();
            if (num == 1)
            {
                PicPts pchPts = new PicPts();
                pchPts.Show();
            }
        }
        #endregion

        #region 批量插入DOM
        [CommandMethod("InstDOM")]
        public void IstDOM()
        {
            Verify();
            if (num == 1)
            {
                InstDOM frm = new InstDOM();
                frm.Show();
            }
        }
        #endregion

        #region 等高线缩编
        [CommandMethod("Dgxsb")]
        public void dgxSB()
        {
            Verify();
            if (num == 1)
            {
                DGXGeneral frm = new DGXGeneral();
                frm.Show();
            }
        }
        #endregion

        #region 图层批量修改
        [CommandMethod("Layercg")]
        public void Layercg()
        {
            Verify();
            if (num == 1)
            {
                Layerchange_Form frm = new Layerchange_Form();
                frm.Show();
            }
        }
        #endregion
        #region 图层属性表
        [CommandMethod("Attribute")]
        public void Attribute()
        {
            Verify();
            if (num == 1)
            {
                Attributeget att = new Attributeget();
                // Like Connect and CLfix, this runs its tool directly instead of showing a form.
                att.attribt();
            }
        }
        #endregion

        #region 等高线拉线修改
        [CommandMethod("CLfix")]
        public void CLfix()
        {
            Verify();
            if (num == 1)
            {
                ContourLineFix fix = new ContourLineFix();
                fix.Clfix();
            }
        }
        #endregion

        #region 高程点密度检查
        [CommandMethod("PtDenck")]
        public void PtDensityck()
        {
            Verify();
            if (num == 1)
            {
                EleptDensity eldensity = new EleptDensity();
                eldensity.Show();
            }
        }
        #endregion

        #region 等高线注记密度检查
        [CommandMethod("DgxAnnDenck")]
        public void DgxAnnoDensityck()
        {
            Verify();
            if (num == 1)
            {
                DgxAnno dgxanndens = new DgxAnno();
                dgxanndens.Show();
            }
        }
        #endregion

        #region 删除高程点
        [CommandMethod("Deletept")]
        public void Deletepts()
        {
            Verify();
            if (num == 1)
            {
                DeleteElept frm = new DeleteElept();
                frm.Show();
            }
        }
        #endregion

        #region 等高线按图廓线裁剪
        [CommandMethod("Cutdgx")]
        public void Cutdgx()
        {
            Verify();
            if (num == 1)
            {
                CutCountL dgx = new CutCountL();
                dgx.Show();
            }
        }
        #endregion

        #region 过河流道路的等高线裁剪
        [CommandMethod("Dgxthrorvrd")]
        public void Dgxthrorvrd()
        {
            Verify();
            if (num == 1)
            {
                Dgxthrorvrd_Form frm = new Dgxthrorvrd_Form();
                frm.Show();
            }
        }
        #endregion

        #endregion
    }
}
