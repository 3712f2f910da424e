/*
 * Collects the sixteen NITF security string fields from a series of encode jobs into parallel
 * MultiStateSet<string> collections, one per field, and exposes each both as a single value and as
 * the whole set. The constructor allocates every set, records the image and segment indices, then
 * hands the jobs to the inherited Setup. The AddSubParams override takes a job and its security
 * params, possibly null, and appends one entry to every set, so entry n of each set belongs to the
 * same job. Each scalar property reads its set's FirstValue and routes writes through
 * ApplyNitfStringSetting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using TelveLix;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public partial class MultiNITFSecurityMetadataParams : MultiNitfSecurityMetadataBase
    {
        /// <summary>
        /// One state set per NITF security field, each holding one entry per job in job order.
        /// </summary>
        protected MultiStateSet<string> m_multiSCLAS;

        protected MultiStateSet<string> m_multiSCLSY;

        protected MultiStateSet<string> m_multiSCODE;

        protected MultiStateSet<string> m_multiSCTLH;

        protected MultiStateSet<string> m_multiSREL;

        protected MultiStateSet<string> m_multiSDCTP;

        protected MultiStateSet<string> m_multiSDCDT;

        protected MultiStateSet<string> m_multiSDCXM;

        protected MultiStateSet<string> m_multiSDG;

        protected MultiStateSet<string> m_multiSDGDT;

        protected MultiStateSet<string> m_multiSCLTX;

        protected MultiStateSet<string> m_multiSCATP;

        protected MultiStateSet<string> m_multiSCAUT;

        protected MultiStateSet<string> m_multiSCRSN;

        protected MultiStateSet<string> m_multiSSRDT;

        protected MultiStateSet<string> m_multiSCTLN;

        /// <summary>
        /// Set before Setup runs; they select which image and segment's security block GetParams
        /// reads.
        /// </summary>
        protected int m_imageIndex;

        protected int m_segmentIndex;

        /// <summary>
        /// The setter passes four things: a lambda that writes SCLAS on one params object, the set
        /// that tracks SCLAS across jobs, the field code as text, and the new value. Every setter
        /// below has this shape, so the lambda target, the set and the code string must all name
        /// the same field.
        /// </summary>
        public string SCLAS { get => m_multiSCLAS.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCLAS = v, m_multiSCLAS, "SCLAS", value); }

        /// <summary>
        /// Returns the set object itself rather than a copy, so callers can reach every job's
        /// entry, including missing ones, which the single SCLAS getter narrows to FirstValue.
        /// </summary>
        public MultiStateSet<string> MultiSCLAS => m_multiSCLAS;

        public string SCLSY { get => m_multiSCLSY.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCLSY = v, m_multiSCLSY, "SCLSY", value); }

        public MultiStateSet<string> MultiSCLSY => m_multiSCLSY;

        public string SCODE { get => m_multiSCODE.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCODE = v, m_multiSCODE, "SCODE", value); }

        public MultiStateSet<string> MultiSCODE => m_multiSCODE;

        /// <summary>
        /// Descriptive getter names map to field codes: SecurityControlHandling reads SCTLH, and
        /// the ones that follow read SDCTP, SDCDT, SDCXM, SDG, SDGDT, SCLTX, SCRSN, SSRDT and
        /// SCTLN.
        /// </summary>
        public string SCTLH { get => m_multiSCTLH.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCTLH = v, m_multiSCTLH, "SCTLH", value); }

        public MultiStateSet<string> MultiSCTLH => m_multiSCTLH;

        public string SREL { get => m_multiSREL.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SREL = v, m_multiSREL, "SREL", value); }

        public MultiStateSet<string> MultiSREL => m_multiSREL;

        public string SDCTP { get => m_multiSDCTP.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SDCTP = v, m_multiSDCTP, "SDCTP", value); }

        public MultiStateSet<string> MultiSDCTP => m_multiSDCTP;

        public string SDCDT { get => m_multiSDCDT.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SDCDT = v, m_multiSDCDT, "SDCDT", value); }

        public MultiStateSet<string> MultiSDCDT => m_multiSDCDT;

        public string SDCXM { get => m_multiSDCXM.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SDCXM = v, m_multiSDCXM, "SDCXM", value); }

        public MultiStateSet<string> MultiSDCXM => m_multiSDCXM;

        public string SDG { get => m_multiSDG.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SDG = v, m_multiSDG, "SDG", value); }

        public MultiStateSet<string> MultiSDG => m_multiSDG;

        public string SDGDT { get => m_multiSDGDT.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SDGDT = v, m_multiSDGDT, "SDGDT", value); }

        public MultiStateSet<string> MultiSDGDT => m_multiSDGDT;

        public string SCLTX { get => m_multiSCLTX.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCLTX = v, m_multiSCLTX, "SCLTX", value); }

        public MultiStateSet<string> MultiSCLTX => m_multiSCLTX;

        public string SCATP { get => m_multiSCATP.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCATP = v, m_multiSCATP, "SCATP", value); }

        public MultiStateSet<string> MultiSCATP => m_multiSCATP;

        public string SCAUT { get => m_multiSCAUT.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCAUT = v, m_multiSCAUT, "SCAUT", value); }

        public MultiStateSet<string> MultiSCAUT => m_multiSCAUT;

        public string SCRSN { get => m_multiSCRSN.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCRSN = v, m_multiSCRSN, "SCRSN", value); }

        public MultiStateSet<string> MultiSCRSN => m_multiSCRSN;

        public string SSRDT { get => m_multiSSRDT.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SSRDT = v, m_multiSSRDT, "SSRDT", value); }

        public MultiStateSet<string> MultiSSRDT => m_multiSSRDT;

        /// <summary>
        /// The lambda, the set and the code string all name SCTLN here. A mismatch in any one of
        /// them would write or record the value under the wrong field without any compile error,
        /// because the code is only a string.
        /// </summary>
        public string SCTLN { get => m_multiSCTLN.FirstValue; set => ApplyNitfStringSetting((p, v) => p.SCTLN = v, m_multiSCTLN, "SCTLN", value); }

        public MultiStateSet<string> MultiSCTLN => m_multiSCTLN;

        /// <summary>
        /// imageIndex and segmentIndex are stored as given, with no range check, and this
        /// constructor passes jobs straight to Setup without testing it for null.
        /// </summary>
        public MultiNITFSecurityMetadataParams(IEnumerable<MEncodeJob> jobs, int imageIndex, int segmentIndex)
        {
            // Every set must exist before Setup, because Setup calls AddSubParams; here that is
            // guaranteed by the constructor body rather than field initializers.
            m_multiSCLAS = new MultiStateSet<string>();
            // The sets start empty; each one gets its entries later through PushValue or
            // PushMissingValue in AddSubParams.
            m_multiSCLSY = new MultiStateSet<string>();
            m_multiSCODE = new MultiStateSet<string>();
            m_multiSCTLH = new MultiStateSet<string>();
            m_multiSREL = new MultiStateSet<string>();
            m_multiSDCTP = new MultiStateSet<string>();
            m_multiSDCDT = new MultiStateSet<string>();
            m_multiSDCXM = new MultiStateSet<string>();
            m_multiSDG = new MultiStateSet<string>();
            m_multiSDGDT = new MultiStateSet<string>();
            m_multiSCLTX = new MultiStateSet<string>();
            m_multiSCATP = new MultiStateSet<string>();
            m_multiSCAUT = new MultiStateSet<string>();
            m_multiSCRSN = new MultiStateSet<string>();
            m_multiSSRDT = new MultiStateSet<string>();
            m_multiSCTLN = new MultiStateSet<string>();
            // Stored before Setup, which calls GetParams, so the indices are in place when it
            // reads them.
            m_imageIndex = imageIndex;
            m_segmentIndex = segmentIndex;
            // Setup is the constructor's last step, so an exception from it escapes the
            // constructor and no instance is returned to the caller.
            Setup(jobs);
        }

        /// <summary>
        /// Pushes one entry per field for each job, with a missing value where params is null,
        /// keeping all sixteen sets the same length as m_multiThis.
        /// </summary>
        protected override void AddSubParams(MEncodeJob job, MNITFSecurityMetadataParams @params)
        {
            // Each field repeats the same null test, so a call with null params still grows every
            // set by exactly one entry. For three jobs where only the second has no params, the
            // SCLAS set ends up as value, missing, value, and the other fifteen sets line up with
            // it the same way.
            if (@params != null)
            {
                m_multiSCLAS.PushValue(@params.SCLAS);
            }
            else
            {
                // A missing entry is pushed instead of nothing, so this branch adds one entry per
                // call just as the value branch does.
                m_multiSCLAS.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCLSY.PushValue(@params.SCLSY);
            }
            else
            {
                m_multiSCLSY.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCODE.PushValue(@params.SCODE);
            }
            else
            {
                m_multiSCODE.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCTLH.PushValue(@params.SCTLH);
            }
            else
            {
                m_multiSCTLH.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSREL.PushValue(@params.SREL);
            }
            else
            {
                m_multiSREL.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSDCTP.PushValue(@params.SDCTP);
            }
            else
            {
                m_multiSDCTP.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSDCDT.PushValue(@params.SDCDT);
            }
            else
            {
                m_multiSDCDT.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSDCXM.PushValue(@params.SDCXM);
            }
            else
            {
                m_multiSDCXM.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSDG.PushValue(@params.SDG);
            }
            else
            {
                m_multiSDG.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSDGDT.PushValue(@params.SDGDT);
            }
            else
            {
                m_multiSDGDT.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCLTX.PushValue(@params.SCLTX);
            }
            else
            {
                m_multiSCLTX.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCATP.PushValue(@params.SCATP);
            }
            else
            {
                m_multiSCATP.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCAUT.PushValue(@params.SCAUT);
            }
            else
            {
                m_multiSCAUT.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSCRSN.PushValue(@params.SCRSN);
            }
            else
            {
                m_multiSCRSN.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSSRDT.PushValue(@params.SSRDT);
            }
            else
            {
                m_multiSSRDT.PushMissingValue();
            }
            // SCTLN is the last of the sixteen fields. Adding a field means declaring its set,
            // creating it in the constructor and adding a matching push pair here; without the
            // push, that set falls one entry short for each call and its positions no longer match
            // the other sets.
            if (@params != null)
            {
                m_multiSCTLN.PushValue(@params.SCTLN);
            }
            else
            {
                m_multiSCTLN.PushMissingValue();
            }
        }
    }
}
