/*
 * Holds one RRR_info row in public fields and moves it to and from the database over the shared
 * OleDb connection FStart.Gds._OleCon2007, which must already be open because no method here opens
 * it. RRR_Info_Add inserts a row, reads back its generated key into _ID_RRR and then copies that
 * key into Num_RRR. Select_RRR_Info, Update_RRR_Info and RRR_Rec_DELETE each find the row by
 * _ID_RRR, so that field must be set before any of them is called. Text values are bound through
 * positional ? parameters, while the key and the ID_STATUS and ID_SECRET numbers are written
 * straight into the SQL text.
 */
using System;
using System.Data.OleDb;


namespace RR
{
    public class ClReestr
    {
       /// <summary>
       /// Row key used in every WHERE clause below; RRR_Info_Add overwrites it with the key of the
       /// row it creates.
       /// </summary>
       public int _ID_RRR;
       public string _NUM_RRR ;
       public short _ID_STATUS;
       public short _ID_SECRET;
       /// <summary>
       /// Dates are kept as strings; Update_RRR_Info writes SQL null for a date that is an empty
       /// string.
       /// </summary>
       public string _DATE_RRR;
       public string _DATE_ACTIVE_RRR;
       public string _FIO_EXECUTOR;
       public string _POST_EXECUTOR;
       public string _PHONE_EXECUTOR;
       public string _FIO_CHIEF;
       public string _POST_CHIEF;

       /// <summary>
       /// Puts every field back to 0 or "", which Select_RRR_Info does not do on its own when no
       /// row matches.
       /// </summary>
       public  void Reset()
       {

            _ID_RRR = 0;
            _NUM_RRR = "";
            _ID_STATUS = 0;
            _ID_SECRET = 0; 
            _DATE_RRR = "";
            _DATE_ACTIVE_RRR = "";
            _FIO_EXECUTOR = "";
            _POST_EXECUTOR = "";
            _PHONE_EXECUTOR = "";
            _FIO_CHIEF = "";
            _POST_CHIEF = "";
       }
        
        
       /// <summary>
       /// Inserts a row, then reads its key, then sets Num_RRR from it; the key must be read before
       /// the update, since the update finds the row by _ID_RRR.
       /// </summary>
       public void RRR_Info_Add  (   )
        {
            string LCommand = " INSERT INTO  RRR_info ";
            LCommand += " (";
            LCommand += " Num_rrr, ";
            LCommand += " ID_STATUS, ";
            LCommand += " ID_SECRET, ";
            LCommand += " Date_RRR, ";
            LCommand += " Fio_EXECUTOR, ";
            LCommand += " POST_EXECUTOR, ";
            LCommand += " PHONE_EXECUTOR) ";
            LCommand += " VALUES( ";
            // Num_rrr starts as a single space and ID_STATUS as 1; both are replaced later,
            // Num_rrr at the end of this method.
            LCommand += " ' ',1, ";
            LCommand +=  _ID_SECRET;
            LCommand += ",?";
            LCommand += ",?";
            LCommand += ",?";
            LCommand += ",?)";

          
            // OleDb binds ? placeholders by position, not by name, so these four AddWithValue
            // calls must stay in the column order Date_RRR, Fio_EXECUTOR, POST_EXECUTOR,
            // PHONE_EXECUTOR; a null field is bound as "".
            OleDbCommand LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007);
            LOcom.Parameters.AddWithValue("@DATE_RRR", _DATE_RRR ?? "");
            LOcom.Parameters.AddWithValue("@FIO_EXECUTOR", _FIO_EXECUTOR ?? "");
            LOcom.Parameters.AddWithValue("@POST_EXECUTOR", _POST_EXECUTOR ?? "");
            LOcom.Parameters.AddWithValue("@PHONE_EXECUTOR", _PHONE_EXECUTOR ?? "");
            
            try
            {
                LOcom.ExecuteNonQuery();
                
            }
            finally
            {
                if (LOcom != null) ((IDisposable)LOcom).Dispose();
            }
            // @@IDENTITY is read on the same connection right after the insert, so it gives the
            // key that insert generated.
            LCommand = " Select @@IDENTITY";
            LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007);
            try
            {
                _ID_RRR = Convert.ToInt32(LOcom.ExecuteScalar());
            }
            finally
            {
                if (LOcom != null) ((IDisposable)LOcom).Dispose();
            }

            
            // If the new key is 57, Num_RRR is set to 57, so a fresh record is numbered by its own
            // key.
            LCommand = " Update  RRR_info Set  Num_RRR  = Id_RRR  Where Id_RRR = " + _ID_RRR;

            LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007);
           

            try
            {
                LOcom.ExecuteNonQuery();
            }
            finally
            {
                if (LOcom != null) ((IDisposable)LOcom).Dispose();
            }

            

        }

       /// <summary>
       /// Deletes the row whose key is _ID_RRR; when no row has that key, nothing is removed and no
       /// error is raised.
       /// </summary>
       public void RRR_Rec_DELETE ( )
       {
           string LCommand = " Delete From  RRR_Info    ";
           LCommand += "  Where Id_rrr =  " +  _ID_RRR;


           using (OleDbCommand LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007))
           {

               LOcom.ExecuteNonQuery();
           }

       }

       /// <summary>
       /// Loads the row with key _ID_RRR into the fields; when no row matches, the fields keep
       /// whatever values they held before.
       /// </summary>
       public void Select_RRR_Info ()
        {
           string LCommand = " Select  ";
           // Each column is wrapped in IIF with a '' or 0 fallback and aliased back to its own
           // name, so the reader lookups below find the same names.
           LCommand += " IIF (Num_rrr =null,'',Num_rrr) as Num_rrr, ";
           LCommand += " IIF (ID_STATUS =null,0,ID_STATUS) as ID_STATUS, ";
           LCommand += " IIF (ID_SECRET =null,0,ID_SECRET) as ID_SECRET, ";
           LCommand += " IIF (Date_RRR =null,'',Date_RRR) as Date_RRR, ";
           LCommand += " IIF (Date_activ_RRR =null,'',Date_activ_RRR) as Date_activ_RRR, ";
           LCommand += " IIF (Fio_EXECUTOR =null,'',Fio_EXECUTOR) as Fio_EXECUTOR, ";
           LCommand += " IIF (POST_EXECUTOR =null,'',POST_EXECUTOR) as POST_EXECUTOR, ";
           LCommand += " IIF (PHONE_EXECUTOR =null,'',PHONE_EXECUTOR) as PHONE_EXECUTOR, ";
           LCommand += " IIF (Fio_CHIEF =null,'',Fio_CHIEF) as Fio_CHIEF, ";
           LCommand += " IIF (POST_CHIEF =null,'',POST_CHIEF) as POST_CHIEF ";
           LCommand += " FROM    RRR_info ";
           LCommand += " Where id_RRR  = " + _ID_RRR;



            using (OleDbCommand LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007))
            {

                OleDbDataReader dr = LOcom.ExecuteReader();

                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        // The reader matches names without regard to case when no exact match
                        // exists, so "NUM_RRR" finds the alias Num_rrr.
                        _NUM_RRR = dr["NUM_RRR"].ToString().Trim();
                        // Convert.ToInt16 throws when the stored number falls outside the short
                        // range.
                        _ID_STATUS = Convert.ToInt16(dr["ID_STATUS"]);
                        _ID_SECRET = Convert.ToInt16(dr["ID_SECRET"]);
                        _DATE_RRR = dr["DATE_RRR"].ToString().Trim();
                        _DATE_ACTIVE_RRR = dr["DATE_ACTIV_RRR"].ToString().Trim();
                        _FIO_EXECUTOR = dr["Fio_EXECUTOR"].ToString().Trim();
                        _POST_EXECUTOR = dr["POST_EXECUTOR"].ToString().Trim();
                        _PHONE_EXECUTOR = dr["PHONE_EXECUTOR"].ToString().Trim();
                        _FIO_CHIEF = dr["Fio_CHIEF"].ToString().Trim();
                        _POST_CHIEF = dr["POST_CHIEF"].ToString().Trim();

                        
                    }
                }

                dr.Close();

            }

        }
       
       /// <summary>
       /// Writes all fields except the key back to the row with key _ID_RRR; the number of ?
       /// placeholders depends on which dates are empty.
       /// </summary>
       public void Update_RRR_Info()
       {
           string LCommand = " Update  RRR_info Set ";
           LCommand += " Num_rrr =  ?," ;
           LCommand += " ID_STATUS =  " + _ID_STATUS  + ",";
           LCommand += " ID_SECRET =  " + _ID_SECRET + ",";

           // Only an exact "" gives SQL null; a null string takes the placeholder branch and is
           // bound as "" by the parameter code below.
           if (_DATE_RRR == "")
           LCommand += " DATE_RRR= null ,";
           else
           LCommand += " DATE_RRR=  ?," ;

           if (_DATE_ACTIVE_RRR == "")
               LCommand += " DATE_ACTIV_RRR= null ,";
           else
               LCommand += " DATE_ACTIV_RRR=  ?,";

           LCommand += " Fio_EXECUTOR =  ?," ;
           LCommand += " POST_EXECUTOR =  ?," ; 
           LCommand += " PHONE_EXECUTOR =  ?," ;
           LCommand += " Fio_CHIEF =  ?," ;
           LCommand += " POST_CHIEF =  ?" ;
          LCommand += " Where id_RRR  = " + _ID_RRR;

           using (OleDbCommand LOcom = new OleDbCommand(LCommand, FStart.Gds._OleCon2007))
           {
               // Parameters are added under the same tests as the SQL, so count and order match;
               // with _DATE_RRR empty and _DATE_ACTIVE_RRR set there are seven: Num_rrr,
               // DATE_ACTIV_RRR, then the five executor and chief values.
               LOcom.Parameters.AddWithValue("@NUM_RRR", _NUM_RRR ?? "");
               if (_DATE_RRR != "")
                   LOcom.Parameters.AddWithValue("@DATE_RRR", _DATE_RRR ?? "");
               if (_DATE_ACTIVE_RRR != "")
                   LOcom.Parameters.AddWithValue("@DATE_ACTIV_RRR", _DATE_ACTIVE_RRR ?? "");
               LOcom.Parameters.AddWithValue("@FIO_EXECUTOR", _FIO_EXECUTOR ?? "");
               LOcom.Parameters.AddWithValue("@POST_EXECUTOR", _POST_EXECUTOR ?? "");
               LOcom.Parameters.AddWithValue("@PHONE_EXECUTOR", _PHONE_EXECUTOR ?? "");
               LOcom.Parameters.AddWithValue("@FIO_CHIEF", _FIO_CHIEF ?? "");
               LOcom.Parameters.AddWithValue("@POST_CHIEF", _POST_CHIEF ?? "");

               LOcom.ExecuteNonQuery();
           }

       }

    }
}
