ID	image_id
1	head_1
2	head_2
