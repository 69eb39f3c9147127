/*
 * Holds a device's identity and capability values as a flat set of private fields, each exposed
 * through a property that just stores and returns its value. Nothing here reads hardware or checks
 * that values agree: the code that fills an instance sets each property, and readers get back
 * exactly what was stored. Related values, such as a feature flag and its size, count or
 * resolution, live in separate members, and no link between them is enforced. A new instance
 * reports false for every flag, 0 for every number except Pockets, which starts at 1, and an empty
 * string for every text member.
 */
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// Only data: there are no methods, events or custom constructors, so assigning a property
    /// validates nothing and notifies nobody.
    /// </summary>
    public class DeviceInformation
    {
        #region Fields

        /// <summary>
        /// Its type is nested in Everest, and the field starts at that type's default value until
        /// assigned.
        /// </summary>
        private Everest.DeviceFeatureDeviceType connecteddevicetype;
        /// <summary>
        /// The IdCard text members are kept apart from the device's own SerialNumber; all of them
        /// start as empty strings.
        /// </summary>
        private string idcarddescription = "";
        private string serialnumber = "";
        private string idcardserialnumber = "";
        /// <summary>
        /// ExternalIdCard and ExternalIdCardSerialNumber are independent, so the serial can be
        /// filled while the flag is false, and clearing the flag leaves the serial in place.
        /// </summary>
        private bool externalidcard;
        private string externalidcardserialnumber = "";
        /// <summary>
        /// Starts at the default value of DpmValue until assigned.
        /// </summary>
        private Eldalix.VisionAPI.DpmValue dpm;
        /// <summary>
        /// FeederLimit is kept as text rather than a number, so a reader has to convert it before
        /// comparing limits.
        /// </summary>
        private string feederlimit = "";
        private bool feedersd;
        /// <summary>
        /// E-13B and CMC-7 are the two standard MICR fonts; each has its own flag here, next to a
        /// separate MicrAuto flag and the MicrOcr pair.
        /// </summary>
        private bool micre13b;
        private bool micrcmc7;
        private bool micrauto;
        private bool microcre13b;
        private bool microcrcmc7;
        /// <summary>
        /// The printer numbers are plain ints with no range check, so zero or negative values are
        /// stored as given.
        /// </summary>
        private int printertype;
        private int printerlines;
        /// <summary>
        /// PrinterBitmapHeight is a separate field and is not reset when PrinterBitmap is set to
        /// false.
        /// </summary>
        private bool printerbitmap;
        private int printerbitmapheight;
        /// <summary>
        /// Front and rear imaging members mirror each other one for one: presence, fast colour,
        /// true colour, fast dropout, resolution and infrared dropout, with the UV pair further
        /// down.
        /// </summary>
        private bool imagefront;
        private bool imagefrontfastcolor;
        private bool imagefronttruecolor;
        private bool imagefrontfastdropout;
        /// <summary>
        /// Its type comes from Eldalix.VisionAPI; the cards and pages resolutions below are stored
        /// apart from this one.
        /// </summary>
        private Eldalix.VisionAPI.ImageResolution imagefrontdpi;
        private bool imagefrontfastdropoutir;
        private bool imagerear;
        private bool imagerearfastcolor;
        private bool imagereartruecolor;
        private bool imagerearfastdropout;
        private Eldalix.VisionAPI.ImageResolution imagereardpi;
        private bool imagerearfastdropoutir;
        private bool ocrab;
        private bool ocrmicr;
        private bool ocrbarcode1d;
        private bool ocrbarcode2d;
        private bool iqa;
        /// <summary>
        /// The only number with a non-zero start value; a new instance reports one pocket.
        /// </summary>
        private int pockets = 1;
        private bool rohscompliant;
        private bool smartjet;
        /// <summary>
        /// Field behind the MagCard property.
        /// </summary>
        private bool magecard;
        /// <summary>
        /// The four engine flags are stored apart from the Ocr and MicrOcr feature flags above, and
        /// setting one changes no other.
        /// </summary>
        private bool ocrengine;
        private bool barcode1dengine;
        private bool barcode2dengine;
        private bool microcrengine;
        private bool ultrasonicdfd;
        private bool cards;
        /// <summary>
        /// FrankingLength is stored independently of Franking and starts at 0.
        /// </summary>
        private bool franking;
        private int frankinglength;
        private bool pages;
        private bool ocrpage;
        private bool physicalpockets;
        private bool imagefrontuv;
        private bool imagerearuv;
        private bool adf;
        /// <summary>
        /// Cards and pages each get their own front and rear resolution; none of the four is
        /// derived from ImageFrontDpi or ImageRearDpi.
        /// </summary>
        private Eldalix.VisionAPI.ImageResolution cardsimagefrontdpi;
        private Eldalix.VisionAPI.ImageResolution cardsimagereardpi;
        private Eldalix.VisionAPI.ImageResolution pagesimagefrontdpi;
        private Eldalix.VisionAPI.ImageResolution pagesimagereardpi;
        private bool feederalignment;
        private bool printermultiarea;
        private int printerservice;

        #endregion


        #region Properties

        /// <summary>
        /// Reports whatever type was last assigned; nothing here queries the connected device.
        /// </summary>
        public Everest.DeviceFeatureDeviceType ConnectedDeviceType
        {
            get
            {
                return connecteddevicetype;
            }
            set
            {
                connecteddevicetype = value;
            }
        }

        /// <summary>
        /// The setter accepts null, so the empty-string start value no longer holds after a null is
        /// assigned.
        /// </summary>
        public string IdCardDescription
        {
            get
            {
                return idcarddescription;
            }
            set
            {
                idcarddescription = value;
            }
        }

        /// <summary>
        /// The device's own serial, separate from the IdCard and external serials; no format is
        /// checked.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialnumber;
            }
            set
            {
                serialnumber = value;
            }
        }

        public string IdCardSerialNumber
        {
            get
            {
                return idcardserialnumber;
            }
            set
            {
                idcardserialnumber = value;
            }
        }

        /// <summary>
        /// A true value here says nothing about whether ExternalIdCardSerialNumber has been filled.
        /// </summary>
        public bool ExternalIdCard
        {
            get
            {
                return externalidcard;
            }
            set
            {
                externalidcard = value;
            }
        }

        public string ExternalIdCardSerialNumber
        {
            get
            {
                return externalidcardserialnumber;
            }
            set
            {
                externalidcardserialnumber = value;
            }
        }

        /// <summary>
        /// Stores and returns the DpmValue as assigned; no conversion happens here.
        /// </summary>
        public Eldalix.VisionAPI.DpmValue Dpm
        {
            get
            {
                return dpm;
            }
            set
            {
                dpm = value;
            }
        }

        /// <summary>
        /// An empty string is both the start value and a value a caller can assign, so it does not
        /// show whether a limit was ever set.
        /// </summary>
        public string FeederLimit
        {
            get
            {
                return feederlimit;
            }
            set
            {
                feederlimit = value;
            }
        }

        public bool FeederSd
        {
            get
            {
                return feedersd;
            }
            set
            {
                feedersd = value;
            }
        }

        public bool MicrE13b
        {
            get
            {
                return micre13b;
            }
            set
            {
                micre13b = value;
            }
        }

        public bool MicrCmc7
        {
            get
            {
                return micrcmc7;
            }
            set
            {
                micrcmc7 = value;
            }
        }

        /// <summary>
        /// Kept apart from the two font flags; setting it turns neither of them on or off.
        /// </summary>
        public bool MicrAuto
        {
            get
            {
                return micrauto;
            }
            set
            {
                micrauto = value;
            }
        }

        /// <summary>
        /// The MicrOcr pair mirrors MicrE13b and MicrCmc7 in name but is held in its own fields.
        /// </summary>
        public bool MicrOcrE13B
        {
            get
            {
                return microcre13b;
            }
            set
            {
                microcre13b = value;
            }
        }

        public bool MicrOcrCmc7
        {
            get
            {
                return microcrcmc7;
            }
            set
            {
                microcrcmc7 = value;
            }
        }

        /// <summary>
        /// An int rather than an enum, so any value is accepted; starts at 0.
        /// </summary>
        public int PrinterType
        {
            get
            {
                return printertype;
            }
            set
            {
                printertype = value;
            }
        }

        /// <summary>
        /// Starts at 0 and is not checked against PrinterType.
        /// </summary>
        public int PrinterLines
        {
            get
            {
                return printerlines;
            }
            set
            {
                printerlines = value;
            }
        }

        public bool PrinterBitmap
        {
            get
            {
                return printerbitmap;
            }
            set
            {
                printerbitmap = value;
            }
        }

        /// <summary>
        /// Holds its value even while PrinterBitmap is false.
        /// </summary>
        public int PrinterBitmapHeight
        {
            get
            {
                return printerbitmapheight;
            }
            set
            {
                printerbitmapheight = value;
            }
        }

        /// <summary>
        /// Independent of the front colour, dropout and resolution members; setting it to false
        /// leaves them as they were.
        /// </summary>
        public bool ImageFront
        {
            get
            {
                return imagefront;
            }
            set
            {
                imagefront = value;
            }
        }

        public bool ImageFrontFastColor
        {
            get
            {
                return imagefrontfastcolor;
            }
            set
            {
                imagefrontfastcolor = value;
            }
        }

        public bool ImageFrontTrueColor
        {
            get
            {
                return imagefronttruecolor;
            }
            set
            {
                imagefronttruecolor = value;
            }
        }

        public bool ImageFrontFastDropout
        {
            get
            {
                return imagefrontfastdropout;
            }
            set
            {
                imagefrontfastdropout = value;
            }
        }

        /// <summary>
        /// Returns the ImageResolution last assigned, or that type's default value on a new
        /// instance.
        /// </summary>
        public Eldalix.VisionAPI.ImageResolution ImageFrontDpi
        {
            get
            {
                return imagefrontdpi;
            }
            set
            {
                imagefrontdpi = value;
            }
        }

        public bool ImageFrontFastDropoutIr
        {
            get
            {
                return imagefrontfastdropoutir;
            }
            set
            {
                imagefrontfastdropoutir = value;
            }
        }

        /// <summary>
        /// Rear counterpart of ImageFront, with the same independence from the other rear members.
        /// </summary>
        public bool ImageRear
        {
            get
            {
                return imagerear;
            }
            set
            {
                imagerear = value;
            }
        }

        public bool ImageRearFastColor
        {
            get
            {
                return imagerearfastcolor;
            }
            set
            {
                imagerearfastcolor = value;
            }
        }

        public bool ImageRearTrueColor
        {
            get
            {
                return imagereartruecolor;
            }
            set
            {
                imagereartruecolor = value;
            }
        }

        public bool ImageRearFastDropout
        {
            get
            {
                return imagerearfastdropout;
            }
            set
            {
                imagerearfastdropout = value;
            }
        }

        public Eldalix.VisionAPI.ImageResolution ImageRearDpi
        {
            get
            {
                return imagereardpi;
            }
            set
            {
                imagereardpi = value;
            }
        }

        public bool ImageRearFastDropoutIr
        {
            get
            {
                return imagerearfastdropoutir;
            }
            set
            {
                imagerearfastdropoutir = value;
            }
        }

        /// <summary>
        /// The Ocr recognition flags are separate from the engine flags further down.
        /// </summary>
        public bool OcrAb
        {
            get
            {
                return ocrab;
            }
            set
            {
                ocrab = value;
            }
        }

        public bool OcrMicr
        {
            get
            {
                return ocrmicr;
            }
            set
            {
                ocrmicr = value;
            }
        }

        public bool OcrBarcode1D
        {
            get
            {
                return ocrbarcode1d;
            }
            set
            {
                ocrbarcode1d = value;
            }
        }

        public bool OcrBarcode2D
        {
            get
            {
                return ocrbarcode2d;
            }
            set
            {
                ocrbarcode2d = value;
            }
        }

        /// <summary>
        /// A bare flag; this class holds no further settings tied to it.
        /// </summary>
        public bool Iqa
        {
            get
            {
                return iqa;
            }
            set
            {
                iqa = value;
            }
        }

        /// <summary>
        /// The setter accepts zero or negative counts and replaces the start value of 1 without
        /// complaint.
        /// </summary>
        public int Pockets
        {
            get
            {
                return pockets;
            }
            set
            {
                pockets = value;
            }
        }

        /// <summary>
        /// Records RoHS compliance as set by the caller; nothing here checks it.
        /// </summary>
        public bool RohsCompliant
        {
            get
            {
                return rohscompliant;
            }
            set
            {
                rohscompliant = value;
            }
        }

        public bool SmartJet
        {
            get
            {
                return smartjet;
            }
            set
            {
                smartjet = value;
            }
        }

        /// <summary>
        /// Exposes the magecard field.
        /// </summary>
        public bool MagCard
        {
            get
            {
                return magecard;
            }
            set
            {
                magecard = value;
            }
        }

        /// <summary>
        /// Stored independently of OcrAb, OcrMicr and the Ocr barcode flags.
        /// </summary>
        public bool OcrEngine
        {
            get
            {
                return ocrengine;
            }
            set
            {
                ocrengine = value;
            }
        }

        public bool Barcode1DEngine
        {
            get
            {
                return barcode1dengine;
            }
            set
            {
                barcode1dengine = value;
            }
        }

        public bool Barcode2DEngine
        {
            get
            {
                return barcode2dengine;
            }
            set
            {
                barcode2dengine = value;
            }
        }

        public bool MicrOcrEngine
        {
            get
            {
                return microcrengine;
            }
            set
            {
                microcrengine = value;
            }
        }

        public bool UltraSonicDfd
        {
            get
            {
                return ultrasonicdfd;
            }
            set
            {
                ultrasonicdfd = value;
            }
        }

        /// <summary>
        /// Cards and Pages are independent flags, and their resolutions are held in the Cards and
        /// Pages resolution members below.
        /// </summary>
        public bool Cards
        {
            get
            {
                return cards;
            }
            set
            {
                cards = value;
            }
        }

        public bool Franking
        {
            get
            {
                return franking;
            }
            set
            {
                franking = value;
            }
        }

        /// <summary>
        /// Not reset when Franking is set to false; it keeps whatever length was last assigned.
        /// </summary>
        public int FrankingLength
        {
            get
            {
                return frankinglength;
            }
            set
            {
                frankinglength = value;
            }
        }

        public bool Pages
        {
            get
            {
                return pages;
            }
            set
            {
                pages = value;
            }
        }

        public bool OcrPage
        {
            get
            {
                return ocrpage;
            }
            set
            {
                ocrpage = value;
            }
        }

        /// <summary>
        /// Does not alter Pockets, which keeps its own value.
        /// </summary>
        public bool PhysicalPockets
        {
            get
            {
                return physicalpockets;
            }
            set
            {
                physicalpockets = value;
            }
        }

        /// <summary>
        /// The UV flags are not tied to ImageFront or ImageRear; each is set on its own.
        /// </summary>
        public bool ImageFrontUv
        {
            get
            {
                return imagefrontuv;
            }
            set
            {
                imagefrontuv = value;
            }
        }

        public bool ImageRearUv
        {
            get
            {
                return imagerearuv;
            }
            set
            {
                imagerearuv = value;
            }
        }

        public bool Adf
        {
            get
            {
                return adf;
            }
            set
            {
                adf = value;
            }
        }

        /// <summary>
        /// Kept apart from ImageFrontDpi; assigning one leaves the other unchanged.
        /// </summary>
        public Eldalix.VisionAPI.ImageResolution CardsImageFrontDpi
        {
            get
            {
                return cardsimagefrontdpi;
            }
            set
            {
                cardsimagefrontdpi = value;
            }
        }

        public Eldalix.VisionAPI.ImageResolution CardsImageRearDpi
        {
            get
            {
                return cardsimagereardpi;
            }
            set
            {
                cardsimagereardpi = value;
            }
        }

        public Eldalix.VisionAPI.ImageResolution PagesImageFrontDpi
        {
            get
            {
                return pagesimagefrontdpi;
            }
            set
            {
                pagesimagefrontdpi = value;
            }
        }

        /// <summary>
        /// Like the other three cards and pages resolutions, starts at the default value of
        /// ImageResolution.
        /// </summary>
        public Eldalix.VisionAPI.ImageResolution PagesImageRearDpi
        {
            get
            {
                return pagesimagereardpi;
            }
            set
            {
                pagesimagereardpi = value;
            }
        }

        public bool FeederAlignment
        {
            get
            {
                return feederalignment;
            }
            set
            {
                feederalignment = value;
            }
        }

        /// <summary>
        /// Independent of PrinterBitmap and PrinterLines.
        /// </summary>
        public bool PrinterMultiArea
        {
            get
            {
                return printermultiarea;
            }
            set
            {
                printermultiarea = value;
            }
        }

        /// <summary>
        /// An int with no range or enum check; starts at 0 like the other printer numbers.
        /// </summary>
        public int PrinterService
        {
            get
            {
                return printerservice;
            }
            set
            {
                printerservice = value;
            }
        }

        #endregion
    }
}
