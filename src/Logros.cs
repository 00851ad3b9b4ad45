using System.Collections;
using UnityEngine;

/// <summary>
/// Achievements: index 0 holds the general ones, indices 1 to 8 the per-track flags. Descriptions
/// use table 0 for general and table 1 for every track.
/// </summary>
public class Logros
{
    protected Hashtable[] mLogros;
    protected Hashtable[] mDescripciones;

    public Logros()
    {

    }

    //Cargar logros obtenidos en cada escenario
    public void cargarLogros(int victorias)
    {
        // cargarLogros must run before any other method, since all of them index these arrays.
        mLogros = new Hashtable[9];
        mDescripciones = new Hashtable[2];

        //Establecer logros generales
        mLogros[0] = new Hashtable();

        //Establecer textos de descripcion para los logros a mostrar en pantalla
        mDescripciones[0] = new Hashtable();
        mDescripciones[1] = new Hashtable();

        //Copiar logros de los distintos escenarios
        // Tracks are numbered 1 to 8. PlayerPrefs keys are the achievement name followed by the
        // track number, for example "Lap Record3". A missing key reads 0, meaning not earned.
        for (int i = 1; i <= 8; i++) {
            //Crear la tabla de cada escenario
            mLogros[i] = new Hashtable();

            //Añadir cada valor de la tabla
            bool podium =  PlayerPrefs.GetInt("Podium" + i) > 0; 
            // Hashtable.Add throws on a duplicate key. That cannot happen here because each track
            // table is new on every load.
            mLogros[i].Add("Podium", podium);
            bool victoria =  PlayerPrefs.GetInt("Victory" + i) > 0;            
            mLogros[i].Add("Victory", victoria);
            bool lapRecord =  PlayerPrefs.GetInt("Lap Record" + i) > 0;
            mLogros[i].Add("Lap Record", lapRecord);
            bool raceRecord =  PlayerPrefs.GetInt("Race Record" + i) > 0;
            mLogros[i].Add("Race Record", raceRecord);
            bool perfectLap =  PlayerPrefs.GetInt("Perfect Lap" + i) > 0;
            mLogros[i].Add("Perfect Lap", perfectLap);
            bool perfectRace =  PlayerPrefs.GetInt("Perfect Race" + i) > 0;
            mLogros[i].Add("Perfect Race", perfectRace);
        }

        //actualizar logros generales
        actualizarLogrosGenerales(victorias, PlayerPrefs.GetInt("Hall of Fame") > 0);

        //Actualizar las descripciones de los logros
        actualizarDescripciones(victorias);
    }

    //Guardar todos los logros
    //al terminar carrera o al quitarse la aplicación
    public void guardarLogros()
    {
        for (int i = 1; i <= 8; i++) {
            //Guardar resultados de cada escenario
            PlayerPrefs.SetInt("Podium" + i, (((bool) mLogros[i]["Podium"]) ? 1 : 0));
            PlayerPrefs.SetInt("Victory" + i, (((bool) mLogros[i]["Victory"]) ? 1 : 0));
            PlayerPrefs.SetInt("Lap Record" + i, (((bool) mLogros[i]["Lap Record"]) ? 1 : 0));
            PlayerPrefs.SetInt("Race Record" + i, (((bool) mLogros[i]["Race Record"]) ? 1 : 0));
            PlayerPrefs.SetInt("Perfect Lap" + i, (((bool) mLogros[i]["Perfect Lap"]) ? 1 : 0));
            PlayerPrefs.SetInt("Perfect Race" + i, (((bool) mLogros[i]["Perfect Race"]) ? 1 : 0));
        }
        //No es necesario guardar los logros generales porque estos se recalculan cada vez que se actualizan los logros.
    }

    //Establecer logros obtenidos en la carrera actual
    public void setLogros(int idEscenario, int victorias, bool podium, bool victoria,
        bool vuelta_rapida, bool record_carrera, bool vuelta_perfecta, bool carrera_perfecta, bool salon_fama)
    {
        // Flags are only ever set to true here. A worse later race never clears an earned
        // achievement.
        if (podium)
            mLogros[idEscenario]["Podium"] = true;
        if (victoria)
            mLogros[idEscenario]["Victory"] = true;
        if (vuelta_rapida)
            mLogros[idEscenario]["Lap Record"] = true;
        if (record_carrera)
            mLogros[idEscenario]["Race Record"] = true;
        if (vuelta_perfecta)
            mLogros[idEscenario]["Perfect Lap"] = true;
        if (carrera_perfecta)
            mLogros[idEscenario]["Perfect Race"] = true;

        // General achievements are derived from the track flags, so they are recomputed after
        // every change instead of being stored.
        actualizarLogrosGenerales(victorias, salon_fama);
    }

    //Actualizar las descripciones para cada logro
    //Esto debe de hacerse cada vez que se muestren
    //estos en la pantalla para que el número de victorias sea correcto
    protected void actualizarDescripciones(int victorias)
    {
        //Descripciones generales
        mDescripciones[0]["Winner"] = LanguageManager.Instance.readText("TextoLogrosWinner") + ".\n(" + LanguageManager.Instance.ReadKey("Currently") + " " + victorias + ")";
        mDescripciones[0]["Champion"] = LanguageManager.Instance.readText("TextoLogrosChampion") + ".\n(" + LanguageManager.Instance.ReadKey("Currently") + " " + victorias + ")";
        mDescripciones[0]["Idol"] = LanguageManager.Instance.readText("TextoLogrosIdol") + ".\n(" + LanguageManager.Instance.ReadKey("Currently") + " " + victorias + ")";
        mDescripciones[0]["Legend"] = LanguageManager.Instance.readText("TextoLogrosLegend") + ".\n(" + LanguageManager.Instance.ReadKey("Currently") + " " + victorias + ")";
        mDescripciones[0]["Racing God"] = LanguageManager.Instance.readText("TextoLogrosRacingGod") + ".\n(" + LanguageManager.Instance.ReadKey("Currently") + " " + victorias + ")";
        mDescripciones[0]["Trophy Collector"] = LanguageManager.Instance.readText("TextoLogrosTrophyCollector") + ".";
        mDescripciones[0]["Fast!"] = LanguageManager.Instance.readText("TextoLogrosFast") + ".";
        mDescripciones[0]["Faster!"] = LanguageManager.Instance.readText("TextoLogrosFaster") + ".";
        mDescripciones[0]["The Fastest!"] = LanguageManager.Instance.readText("TextoLogrosTheFastest") + ".";
        mDescripciones[0]["The Perfect Pilot"] = LanguageManager.Instance.readText("TextoLogrosPerfectPilot") + ".";
        mDescripciones[0]["Hall of Fame"] = LanguageManager.Instance.readText("TextoLogrosHallOfFame") + ".";
                    
        //Descipciones para cada escenario
        mDescripciones[1]["Podium"] = LanguageManager.Instance.readText("TextoLogrosPodium") + ".";
        mDescripciones[1]["Victory"] = LanguageManager.Instance.readText("TextoLogrosVictory") + ".";
        mDescripciones[1]["Lap Record"] = LanguageManager.Instance.readText("TextoLogrosLapRecord") + ".";
        mDescripciones[1]["Race Record"] = LanguageManager.Instance.readText("TextoLogrosRaceRecord") + ".";
        mDescripciones[1]["Perfect Lap"] = LanguageManager.Instance.readText("TextoLogrosPerfectLap") + ".";
        mDescripciones[1]["Perfect Race"] = LanguageManager.Instance.readText("TextoLogrosPerfectRace") + ".";
            
    }

    //Actualizar logros generales en función de victorias y del salón de la fama
    //Esto debe de hacerse cada vez que se actualizen los logros de los circuitos
    protected void actualizarLogrosGenerales(int victorias, bool salon_fama)
    {
        // Win thresholds: more than 0, then at least 10, 50, 100 and 150. For example, 60 wins
        // unlock Winner, Champion and Idol.
        mLogros[0]["Winner"] = victorias > 0;
        mLogros[0]["Champion"] = victorias >= 10;
        mLogros[0]["Idol"] = victorias >= 50;
        mLogros[0]["Legend"] = victorias >= 100;
        mLogros[0]["Racing God"] = victorias >= 150;
        //Contabilizar resultados de cada escenario
        int logrosVictorias = 0;
        int logrosLapRecord = 0;
        int logrosRaceRecord = 0;
        int logrosPerfectLap = 0;
        int logrosPerfectRace = 0;
        for (int i = 1; i <= 8; i++)
        {
            if((bool) mLogros[i]["Victory"])
                logrosVictorias++;
            if((bool) mLogros[i]["Lap Record"])
                logrosLapRecord++;
            if((bool) mLogros[i]["Race Record"])
                logrosRaceRecord++;
            if((bool) mLogros[i]["Perfect Lap"])
                logrosPerfectLap++;
            if((bool) mLogros[i]["Perfect Race"])
                logrosPerfectRace++;
        }
        //Calcular estado de los logros generales
        mLogros[0]["Trophy Collector"] = logrosVictorias >= 8; 
        mLogros[0]["Fast!"] = logrosLapRecord > 0;
        mLogros[0]["Faster!"] = logrosLapRecord >= 8;
        mLogros[0]["The Fastest!"] = logrosRaceRecord >= 8;
        mLogros[0]["The Perfect Pilot"] = logrosPerfectRace >= 8;
        mLogros[0]["Hall of Fame"] = salon_fama;
    }

    /// <summary>
    /// Integer lookup only finds entries stored under int keys. The shown tables use string keys
    /// only, so the cast to bool fails on the null result.
    /// </summary>
    public bool getLogro(int indiceEscenario, int indiceLogro)
    {
        return (bool) mLogros[indiceEscenario][indiceLogro];
    }

    public bool getLogro(int indiceEscenario, string textoLogro)
    {
        return (bool) mLogros[indiceEscenario][textoLogro];
    }

    public string getDescripcion(int indiceEscenario, string textoLogro)
    {
        // Any track index shares the single per-track description table, so descriptions do not
        // name a track.
        return (string) mDescripciones[(indiceEscenario == 0) ? 0 : 1][textoLogro];
    }
}
