/*
 * Holds one user's, post's and login's data in public fields and writes them to the spr_post,
 * spr_User and spr_login tables through the shared OleDb connection FStart.Gds._OleCon2007.
 * Callers fill the fields and then call an ADD, Edit or Del method. The add and edit methods clear
 * the fields with LoadPusto after writing, so the fields must be filled again before the next
 * write. FindLog works the other way round: it reads _Login and _Pass_word and fills the id,
 * access code, post, phone and Fio fields. ProvText and ProvInt check WinForms controls and mark
 * failures on _ER. Every query uses positional ? placeholders, so OleDb binds parameters in the
 * order they are added, not by their names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;

namespace RR
{
    public class ClUser
    {
        public int _Id_user;
        /// <summary>
        /// Post id written as Id_post in user rows; Dolg_id_Max fills it, and so can the caller.
        /// </summary>
        public int _Id_Dolg;
        public string _Fam;
        public string _Im;
        public string _Ot;
        /// <summary>
        /// Only FindLog fills this field; ADD_User and Edit_User build the Fio column from _Fam,
        /// _Im and _Ot instead.
        /// </summary>
        public string _Fio;
        public string _Num_Room;
        public string _Num_Phone;
        public string _Dolg;
        public string _Login;
        public string _Pass_word;
        /// <summary>
        /// LoadPusto and FindLog set this to -1 before it is filled from a CODE_ACCESS column.
        /// </summary>
        public short _Code_acces;
   
        /// <summary>
        /// Last control that ProvText or ProvInt marked with an error; the next check clears its
        /// message first, so only one control shows an error at a time.
        /// </summary>
        private Control _objOld;
        public Control _objNew;
        /// <summary>
        /// Must be assigned by the caller before ProvText or ProvInt runs, since both call SetError
        /// on it.
        /// </summary>
        public ErrorProvider _ER;
        public int _ListViewIndex;
        /// <summary>
        /// Result of FindLog: -1 when no spr_login row matches, 0 otherwise.
        /// </summary>
        public short _Code_return;

    
        public ClUser()
        {
            LoadPusto();
            _objOld = null;
            _objNew = null;
        }


        private void Dolg_id_Max()
        {
            // On an empty table MAX returns a database null, which Convert.ToInt32 does not turn
            // into a number, so the call throws.
            string strSelect = " SELECT max(ID_post) FROM spr_post ";

            using (OleDbCommand com = new OleDbCommand(strSelect, FStart.Gds._OleCon2007))
            {
                _Id_Dolg = Convert.ToInt32(com.ExecuteScalar());
            }
        }

        /// <summary>
        /// The out parameter hides the field of the same name, so only the caller's variable gets 0
        /// (text present) or -1 (empty text); the _Code_return field keeps its value.
        /// </summary>
        public  void ProvText(string Pstr, Control P_objNew, out short _Code_return)
        {
            
            _Code_return = 0;
            // Clears the error on the control flagged by the previous failed check before judging
            // the new one.
            if (_objOld != null)
                _ER.SetError(_objOld, "");

            if (P_objNew.Text == "")
            {
                _Code_return = -1;
                _ER.SetError(P_objNew, Pstr);
                MessageBox.Show(Pstr, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // _objOld changes only on failure, so a later passing check still clears this
                // mark.
                _objOld = P_objNew;
            }
            else
                _Code_return = 0;

        }
        /// <summary>
        /// Accepts any text Convert.ToDecimal can parse, and it edits the control's text in place
        /// even when the check fails.
        /// </summary>
        public  void ProvInt(string Pstr, Control P_objNew, out short _Code_return)
        {

            _Code_return = 0;
            if (_objOld != null)
                _ER.SetError(_objOld, "");

            try
            {
                // Both '.' and ',' become the decimal separator of FStart.GCultureInfo; with ','
                // as separator, "1.5" becomes "1,5".
                P_objNew.Text = P_objNew.Text.Trim().Replace(".", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                P_objNew.Text = P_objNew.Text.Trim().Replace(",", FStart.GCultureInfo.NumberFormat.NumberDecimalSeparator);
                // Trim has already removed the outer spaces, so only inner spaces remain; they
                // become 'K', which makes parsing fail. For example, "12 5" turns into "12K5" and
                // is rejected.
                P_objNew.Text = P_objNew.Text.Trim().Replace(" ", "K");
                Convert.ToDecimal(P_objNew.Text);
                _Code_return = 0;
                return;
            }
            catch
            {
                _Code_return = -1;
                _ER.SetError(P_objNew, Pstr);
                MessageBox.Show(Pstr, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _objOld = P_objNew;
            }



        }




        #region Spr_Post
        public void ADD_Dolg()
        {
            // LoadPusto leaves _Dolg as a single space, so calling this right after a reset shows
            // the message and writes nothing; a null _Dolg would throw here.
            if (_Dolg.Trim().Length == 0)
            {
                MessageBox.Show("Внимание! Поле 'Наименование должности' не заполнено", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LoadPusto();
                return;
            }
            //иначе
            string strselect = " INSERT INTO  spr_post(Name_Post) ";
            strselect += " VALUES(?)";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                // OleDb binds by position, so the "?" name only lets the next line find this
                // parameter.
                com.Parameters.Add(new OleDbParameter("?", OleDbType.VarChar,100));

                com.Parameters["?"].Value = _Dolg;
                com.ExecuteNonQuery();
            }
            LoadPusto();
        }

        public void Edit_Dolg(int Pid)
        {

            string strselect = " UPdate spr_post  Set Name_Post= ? ";
            strselect += "  Where Id_Post =? ";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                // First parameter goes to Name_Post, second to Id_Post, matching the order of the
                // placeholders.
                com.Parameters.Add(new OleDbParameter("?a", OleDbType.VarChar,100));
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));

                com.Parameters["?a"].Value = _Dolg;
                com.Parameters["?s"].Value = Pid;

                com.ExecuteNonQuery();
            }
            LoadPusto();
        }



        /// <summary>
        /// Deletes the post row only; unlike the add and edit methods it leaves the fields as they
        /// are.
        /// </summary>
        public void Del_Dolg(int Pid)
        {
            string strselect = " Delete from spr_post   ";
            strselect += "  Where Id_Post =? ";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));

                com.Parameters["?s"].Value = Pid;

                com.ExecuteNonQuery();
            }
        }

        #endregion

        #region SprUser
        public void ADD_User()
        {
            string strselect = " INSERT INTO  spr_User (Fam,Im,Ot,Fio,Num_room,Num_Phone,Id_post) ";
            strselect += " VALUES(?,?,?,?,?,?,?)";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                // These seven parameters must stay in the same order as the column list in the
                // INSERT.
                com.Parameters.Add(new OleDbParameter("a", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("a1", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("a2", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("aI", OleDbType.VarChar, 50));
                com.Parameters.Add(new OleDbParameter("c", OleDbType.VarChar,10));
                com.Parameters.Add(new OleDbParameter("b", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("V", OleDbType.BigInt));

                com.Parameters["a"].Value = _Fam;
                com.Parameters["a1"].Value = _Im;
                com.Parameters["a2"].Value = _Ot;
                // Builds the short name from the surname plus the initials: "Abc", "Def", "Ghi"
                // gives "Abc D.G.". An empty _Im or _Ot makes Substring throw, while the
                // single-space defaults give blank initials.
                com.Parameters["aI"].Value = _Fam + " " + _Im.Substring(0, 1) + "." + _Ot.Substring(0, 1) + ".";
                
                // A blank room or phone is stored as one space rather than an empty string;
                // Edit_User stores these two values as given.
                if (_Num_Room.Trim().Length == 0)
                    com.Parameters["c"].Value = " ";
                else
                    com.Parameters["c"].Value = _Num_Room;
                
                if (_Num_Phone.Trim().Length == 0)
                    com.Parameters["b"].Value = " ";
                else
                    com.Parameters["b"].Value = _Num_Phone;
                
                com.Parameters["V"].Value = _Id_Dolg;

                com.ExecuteNonQuery();
            }
            LoadPusto();
        }



        public void Edit_User()
        {
            // The row to change comes from the _Id_user field, not from a parameter, so the caller
            // must set it before the call.
            string strselect = " UPdate spr_User Set Fam =?,Im=?,Ot=?,Fio=?,Num_room=?,Num_Phone=?,Id_post=?";
            strselect += "  Where Id_User =? ";
            
            

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("a", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("a1", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("a2", OleDbType.VarChar,50));
                com.Parameters.Add(new OleDbParameter("aI", OleDbType.VarChar, 50));
                com.Parameters.Add(new OleDbParameter("c", OleDbType.VarChar,10));
                com.Parameters.Add(new OleDbParameter("b", OleDbType.VarChar, 50));
                com.Parameters.Add(new OleDbParameter("V", OleDbType.BigInt));
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));

                com.Parameters["a"].Value = _Fam;
                com.Parameters["a1"].Value = _Im;
                com.Parameters["a2"].Value = _Ot;
                com.Parameters["aI"].Value = _Fam + " " + _Im.Substring(0, 1) + "." + _Ot.Substring(0, 1) + ".";
                
                com.Parameters["c"].Value = _Num_Room;
                com.Parameters["b"].Value = _Num_Phone;
                com.Parameters["V"].Value = _Id_Dolg;
                com.Parameters["?s"].Value = _Id_user;

                com.ExecuteNonQuery();
                // Resets the fields only after ExecuteNonQuery succeeds; if the update throws, the
                // fields keep their values.
                LoadPusto();
            }
           
        }



        /// <summary>
        /// Removes the spr_User row first and then, in a separate command, every spr_login row with
        /// the same Id_User.
        /// </summary>
        public void Del_User(int Pid)
        {
            string strselect = " Delete from spr_User   ";
            strselect += "  Where Id_User =? ";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));
                com.Parameters["?s"].Value = Pid;

                com.ExecuteNonQuery();
            }
            //Удаление Логина
            Del_Login(Pid);
        }



        #endregion

        #region Login
        public void ADD_Login()
        {
            //если пользователь уже введен - Выход
            string strselect = " select Count(*) from  spr_login  ";
            // The id is an int, so it is written straight into the SQL text; a nonzero count means
            // a login already exists for this user.
            strselect += " Where Id_user = " + _Id_user;
            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                if (Convert.ToInt32(com.ExecuteScalar()) != 0)
                {
                    MessageBox.Show("Пользователь уже введен", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Returns without LoadPusto, so the fields keep what the caller entered.
                    return;
                }
            }
            //иначе


            strselect = " INSERT INTO  spr_login (Id_user,Login,Code_Access,Pass_word) ";
            strselect += " VALUES(?,?,?,?)";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("u", OleDbType.BigInt));
                com.Parameters.Add(new OleDbParameter("a", OleDbType.VarChar,10));
                // The short access code goes into a one-character column.
                com.Parameters.Add(new OleDbParameter("c", OleDbType.Char, 1));
                com.Parameters.Add(new OleDbParameter("b", OleDbType.VarChar,10));

                com.Parameters["u"].Value = _Id_user;
                com.Parameters["a"].Value = _Login;
                com.Parameters["c"].Value = _Code_acces;
                com.Parameters["b"].Value =_Pass_word;
                com.ExecuteNonQuery();
            }
            LoadPusto();
        }



        /// <summary>
        /// Matches the row by Pid, not by _Id_user, and replaces login, access code and password
        /// together.
        /// </summary>
        public void Edit_Login(int Pid)
        {
            string strselect = " UPdate spr_login  Set  Login = ? ,Code_Access = ?,Pass_word= ? ";
            strselect += "  Where Id_User =? ";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("a", OleDbType.VarChar,10));
                com.Parameters.Add(new OleDbParameter("c", OleDbType.Char, 1));
                com.Parameters.Add(new OleDbParameter("b", OleDbType.VarChar,10));
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));

                com.Parameters["a"].Value = _Login;
                com.Parameters["c"].Value = _Code_acces;
                com.Parameters["b"].Value = _Pass_word;
                com.Parameters["?s"].Value = Pid;

                com.ExecuteNonQuery();
            }
            LoadPusto();
        }



        public void Del_Login(int Pid)
        {
            string strselect = " Delete from spr_login   ";
            strselect += "  Where Id_User =? ";

            using (OleDbCommand com = new OleDbCommand(strselect, FStart.Gds._OleCon2007))
            {
                com.Parameters.Add(new OleDbParameter("?s", OleDbType.BigInt));
                com.Parameters["?s"].Value = Pid;

                com.ExecuteNonQuery();
            }
        }
        #endregion

        /// <summary>
        /// Sets the strings to one space, not empty, which keeps the Trim and Substring calls in
        /// the add methods from failing on null. It does not touch _Login, _Pass_word, _Code_return
        /// or _objOld.
        /// </summary>
        public void LoadPusto()
        {
            _Id_Dolg = 0;
            _Id_user = 0;
            _Fam = " ";
            _Im = " ";
            _Ot = " ";
            _Fio = " ";
            _Num_Room = " ";
            _Num_Phone = " ";
            _Dolg = " ";
            _Code_acces = -1;
        }
        /// <summary>
        /// Runs two queries. The first checks that the login and password pair exists in spr_login.
        /// The second joins spr_login, spr_User and spr_Post to fill the post, phone and Fio
        /// fields.
        /// </summary>
        public void FindLog()
        {

            //надо проверить, есть ли этот пользователь
            #region Проверка есть ли он     
             
            
            string strSelect = " select  id_user,CODE_ACCESS ";
              strSelect += " from Spr_login ";
              strSelect += " where login = ?";
              strSelect += " and  Pass_word = ?";
              // Reset so that an earlier result does not linger; only the no-match branch below
              // sets -1.
              _Code_return = 0;
            using (OleDbCommand Com01 = new OleDbCommand(strSelect, FStart.Gds._OleCon2007))
            {
                  // Both values are trimmed, so stored logins with outer spaces will not match.
                  Com01.Parameters.AddWithValue("?l", _Login.Trim());
                  Com01.Parameters.AddWithValue("?p", _Pass_word.Trim());
                
                  OleDbDataReader reader = Com01.ExecuteReader();
                  if (reader.HasRows)
                  {
                      // If several rows match, the values from the last row read are kept.
                      while (reader.Read())
                      {
                          _Id_user = Convert.ToInt32(reader["ID_User"].ToString());
                          _Code_acces = Convert.ToInt16(reader["CODE_ACCESS"]);
                      }
                      reader.Close();
                      // _Id_user is not reset before the read, so this exits early only when the
                      // stored id itself is 0; _Code_return stays 0 in that case.
                      if (_Id_user == 0)
                      {

                          _Code_return = 0;
                          return;
                          //Выход если не нашли

                      }
                      
                  }
                  else
                  {
                      _Code_return = -1;//Выход если не нашли
                      reader.Close();
                      return;
                  }
            }



                #endregion



                  strSelect = " select  A.id_user,A.CODE_ACCESS,C.Name_Post,B.Num_Phone,B.Fio ";
                  strSelect += " from Spr_login A,Spr_User B,Spr_Post C";
                  strSelect += " where login =? and  Pass_word = ?";
                  strSelect += " and A.id_user =B.id_user and  B.Id_post = C.Id_post ";
                  // If the join finds no row, for example because the user or post row is missing,
                  // _Code_acces stays -1 while _Code_return stays 0, so callers need to check
                  // both.
                  _Code_acces = -1;

                  _Code_return = 0;
                  using (OleDbCommand Com = new OleDbCommand(strSelect, FStart.Gds._OleCon2007))
                  {
                  // These are positional parameters like those in the first query, bound to login
                  // and then password.
                  Com.Parameters.Add("?o", OleDbType.VarChar,20);
                  Com.Parameters.Add("?a", OleDbType.VarChar,20);
                  Com.Parameters["?o"].Value = _Login.Trim();
                  Com.Parameters["?a"].Value = _Pass_word.Trim();
                  OleDbDataReader reader2 = Com.ExecuteReader();

                  if (reader2.HasRows)
                  {
                      while (reader2.Read())
                      {
                          _Id_user = Convert.ToInt32(reader2["ID_User"].ToString());
                          _Dolg = reader2["Name_Post"].ToString();
                          _Num_Phone = reader2["Num_Phone"].ToString();
                          _Fio = reader2["Fio"].ToString();
                          _Code_acces = Convert.ToInt16(reader2["CODE_ACCESS"]);
                      }
                      reader2.Close();
                  }
                  }
        }
    }
}
