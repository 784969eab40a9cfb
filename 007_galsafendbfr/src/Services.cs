namespace galsafen.db.fr
{
    //##################################################
    //!
    //! \brief - This class describes the actual services provided by this application.
    //! \details - The Communication library requires that the services an application provides be identified explicitly.
    //! There are several standard services most applications require, the rest are application specific.
    //! This class defines the names/identifiers of the services this application provide.
    //!
    //! (see Communication::Services)
    //
    //##################################################
    //
    public static class Services
    {
        //##################################################
        //!
        //! \brief - This enum defines the standard services provided by this application.
        //!
        //! Service boundaries enhance the modularity of a applicaiton by providing clearly defined interfaces between software components.
        //
        public enum Id
        {
            image             = 1,
            registry          = 2,
            fileTransfer      = 3,
            recovery          = 4,
            volume            = 5,
            logFile           = 6,
        }
    }
}
