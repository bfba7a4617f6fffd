namespace DSCommon.SlideService {
    using Syvator.DigitalSlide;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.syvator.com/", ConfigurationName="SlideService.SlideReaderSoap")]
    public interface SlideReaderSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/OpenSlide", ReplyAction="*")]
        DSCommon.SlideService.OpenSlideResponse OpenSlide(DSCommon.SlideService.OpenSlideRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/OpenSlideWithPassword", ReplyAction="*")]
        DSCommon.SlideService.OpenSlideWithPasswordResponse OpenSlideWithPassword(DSCommon.SlideService.OpenSlideWithPasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/OpenSlideWithToken", ReplyAction="*")]
        DSCommon.SlideService.OpenSlideWithTokenResponse OpenSlideWithToken(DSCommon.SlideService.OpenSlideWithTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/OpenSlideTest", ReplyAction="*")]
        DSCommon.SlideService.OpenSlideTestResponse OpenSlideTest(DSCommon.SlideService.OpenSlideTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/CloseSlide", ReplyAction="*")]
        void CloseSlide(int slideId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlideTileImageData", ReplyAction="*")]
        DSCommon.SlideService.GetSlideTileImageDataResponse GetSlideTileImageData(DSCommon.SlideService.GetSlideTileImageDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetJpeg2kSlideTileImageData", ReplyAction="*")]
        DSCommon.SlideService.GetJpeg2kSlideTileImageDataResponse GetJpeg2kSlideTileImageData(DSCommon.SlideService.GetJpeg2kSlideTileImageDataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.syvator.com/GetSlideTierTileImageData", ReplyAction = "*")]
        GetSlideTierTileImageDataResponse GetSlideTierTileImageData(GetSlideTierTileImageDataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.syvator.com/GetSlideTierTileImageDataCropped", ReplyAction = "*")]
        GetSlideTierTileImageDataCroppedResponse GetSlideTierTileImageDataCropped(GetSlideTierTileImageDataCroppedRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.syvator.com/GetJpeg2kSlideTierTileImageData", ReplyAction = "*")]
        GetJpeg2kSlideTierTileImageDataResponse GetJpeg2kSlideTierTileImageData(GetJpeg2kSlideTierTileImageDataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlideTileImageDataTest", ReplyAction="*")]
        DSCommon.SlideService.GetSlideTileImageDataTestResponse GetSlideTileImageDataTest(DSCommon.SlideService.GetSlideTileImageDataTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetCropedSlideTileImageData", ReplyAction="*")]
        DSCommon.SlideService.GetCropedSlideTileImageDataResponse GetCropedSlideTileImageData(DSCommon.SlideService.GetCropedSlideTileImageDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetThumbnailImageBuffer", ReplyAction="*")]
        DSCommon.SlideService.GetThumbnailImageBufferResponse GetThumbnailImageBuffer(DSCommon.SlideService.GetThumbnailImageBufferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/UpdateSubImageInfo", ReplyAction="*")]
        DSCommon.SlideService.UpdateSubImageInfoResponse UpdateSubImageInfo(DSCommon.SlideService.UpdateSubImageInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/CaptureImage", ReplyAction="*")]
        DSCommon.SlideService.CaptureImageResponse CaptureImage(DSCommon.SlideService.CaptureImageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlideCaptureImageUrls", ReplyAction="*")]
        DSCommon.SlideService.GetSlideCaptureImageUrlsResponse GetSlideCaptureImageUrls(DSCommon.SlideService.GetSlideCaptureImageUrlsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetAnnotations", ReplyAction="*")]
        DSCommon.SlideService.GetAnnotationsResponse GetAnnotations(DSCommon.SlideService.GetAnnotationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/UpdateAnnotations", ReplyAction="*")]
        DSCommon.SlideService.UpdateAnnotationsResponse UpdateAnnotations(DSCommon.SlideService.UpdateAnnotationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/AddVoiceFile", ReplyAction="*")]
        DSCommon.SlideService.AddVoiceFileResponse AddVoiceFile(DSCommon.SlideService.AddVoiceFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/ReadVoiceFile", ReplyAction="*")]
        DSCommon.SlideService.ReadVoiceFileResponse ReadVoiceFile(DSCommon.SlideService.ReadVoiceFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/UpdateSlideAnnotations", ReplyAction="*")]
        DSCommon.SlideService.UpdateSlideAnnotationsResponse UpdateSlideAnnotations(DSCommon.SlideService.UpdateSlideAnnotationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/ReadAnnotationDocument", ReplyAction="*")]
        DSCommon.SlideService.ReadAnnotationDocumentResponse ReadAnnotationDocument(DSCommon.SlideService.ReadAnnotationDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/ReadAnnotationDocumentWithToken", ReplyAction="*")]
        DSCommon.SlideService.ReadAnnotationDocumentWithTokenResponse ReadAnnotationDocumentWithToken(DSCommon.SlideService.ReadAnnotationDocumentWithTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/UpdateAnnotationDocument", ReplyAction="*")]
        DSCommon.SlideService.UpdateAnnotationDocumentResponse UpdateAnnotationDocument(DSCommon.SlideService.UpdateAnnotationDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/ReadImageAdjustmentDocument", ReplyAction="*")]
        DSCommon.SlideService.ReadImageAdjustmentDocumentResponse ReadImageAdjustmentDocument(DSCommon.SlideService.ReadImageAdjustmentDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/UpdateImageAdjustmentDocument", ReplyAction="*")]
        DSCommon.SlideService.UpdateImageAdjustmentDocumentResponse UpdateImageAdjustmentDocument(DSCommon.SlideService.UpdateImageAdjustmentDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlidePermission", ReplyAction="*")]
        int GetSlidePermission(int slideId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlidePermissionByToken", ReplyAction="*")]
        DSCommon.SlideService.GetSlidePermissionByTokenResponse GetSlidePermissionByToken(DSCommon.SlideService.GetSlidePermissionByTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlideAttachmentNames", ReplyAction="*")]
        DSCommon.SlideService.GetSlideAttachmentNamesResponse GetSlideAttachmentNames(DSCommon.SlideService.GetSlideAttachmentNamesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/GetSlideAttachment", ReplyAction="*")]
        DSCommon.SlideService.GetSlideAttachmentResponse GetSlideAttachment(DSCommon.SlideService.GetSlideAttachmentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/AddSlideAttachment", ReplyAction="*")]
        DSCommon.SlideService.AddSlideAttachmentResponse AddSlideAttachment(DSCommon.SlideService.AddSlideAttachmentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.syvator.com/DeleteSlideAttachment", ReplyAction="*")]
        DSCommon.SlideService.DeleteSlideAttachmentResponse DeleteSlideAttachment(DSCommon.SlideService.DeleteSlideAttachmentRequest request);
    }
}
